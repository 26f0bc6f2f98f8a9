// Stand-in for the Xamarin.Forms.GoogleMaps package (3.x API): only the members Galdetec calls.
namespace Xamarin.Forms.GoogleMaps
{
    public class MapSpan
    {
        private MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center, radius);
        }
    }
}
