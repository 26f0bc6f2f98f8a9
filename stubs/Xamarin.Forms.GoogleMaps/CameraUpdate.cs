// Stand-in for the Xamarin.Forms.GoogleMaps package (3.x API): only the members Galdetec calls.
using System;
using System.Globalization;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Where the camera starts: a position and a zoom level. Written in XAML as "lat, lon[, zoom]".
    /// </summary>
    [TypeConverter(typeof(CameraUpdateConverter))]
    public class CameraUpdate
    {
        internal CameraUpdate(Position position, double zoom)
        {
            Position = position;
            Zoom = zoom;
        }

        public Position Position { get; }

        public double Zoom { get; }
    }

    public class CameraUpdateConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            string[] parts = (value ?? string.Empty).Split(',');
            if (parts.Length < 2 || parts.Length > 3)
            {
                throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(CameraUpdate)}");
            }

            double latitude = double.Parse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture);
            double longitude = double.Parse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture);
            double zoom = parts.Length == 3 ? double.Parse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture) : 0;
            return new CameraUpdate(new Position(latitude, longitude), zoom);
        }
    }
}
