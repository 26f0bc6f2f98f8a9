// Stand-in for the Xamarin.Forms.GoogleMaps package (3.x API): only the members Galdetec calls.
namespace Xamarin.Forms.GoogleMaps
{
    public class Pin
    {
        public Position Position { get; set; }

        public string Label { get; set; }
    }
}
