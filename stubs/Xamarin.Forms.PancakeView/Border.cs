// Stand-in for the Xamarin.Forms.PancakeView package (2.x API): only the members Galdetec calls.
namespace Xamarin.Forms.PancakeView
{
    public class Border
    {
        public Color Color { get; set; }

        public int Thickness { get; set; }
    }
}
