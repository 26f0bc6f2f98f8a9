// Stand-in for the Xamarin.Forms.GoogleMaps package (3.x API): only the members Galdetec calls.
using System.Collections.Generic;

namespace Xamarin.Forms.GoogleMaps
{
    public class Polyline
    {
        public Color StrokeColor { get; set; }

        public float StrokeWidth { get; set; }

        public IList<Position> Positions { get; } = new List<Position>();
    }
}
