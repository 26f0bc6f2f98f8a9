// Stand-in for the Xamarin.Forms.GoogleMaps package (3.x API): only the members Galdetec calls.
namespace Xamarin.Forms.GoogleMaps
{
    public struct Distance
    {
        private Distance(double kilometers)
        {
            Kilometers = kilometers;
        }

        public double Kilometers { get; }

        public static Distance FromKilometers(double kilometers)
        {
            return new Distance(kilometers);
        }
    }
}
