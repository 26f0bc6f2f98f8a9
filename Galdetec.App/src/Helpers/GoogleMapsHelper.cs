/*
 * Builds Google Static Maps URLs and decodes Google's encoded polyline format into map positions.
 * GetBoundsCenter's "lat,lng" string can serve as the center for GetMapUrl, and Decode turns a
 * polyline back into points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Galdetec.App.DTO;

namespace Galdetec.App.Helpers
{
    public static class GoogleMapsHelper
    {
        public static string GetBoundsCenter(StepLocation northEast, StepLocation southWest)
        {
            // Plain means, formatted with the invariant culture so the decimal separator is always
            // '.'. Corners (42, -2) and (40, -4) give "41,-3".
            return ((northEast.Latitude + southWest.Latitude) / 2).ToString(CultureInfo.InvariantCulture) + "," + ((northEast.Longitude + southWest.Longitude) / 2).ToString(CultureInfo.InvariantCulture);
        }

        public static string GetMapUrl(string bounds, string routeOverviewPolylinePoints)
        {
            return string.Format(Constants.Server(Constants.GOOGLE_MAPS_STATIC_MAP_API_PATH), bounds, routeOverviewPolylinePoints, Constants.GOOGLE_MAPS_API_KEY);
        }

        public static IEnumerable<Xamarin.Forms.GoogleMaps.Position> Decode(string polylineString)
        {
            if (string.IsNullOrEmpty(polylineString))
            {
                throw new ArgumentNullException(nameof(polylineString));
            }

            var polylineChars = polylineString.ToCharArray();
            int index = 0, currentLat = 0, currentLng = 0;

            while (index < polylineChars.Length)
            {
                int result = 0, shift = 0, b;
                do
                {
                    // Each character minus 63 is a 5-bit chunk, least significant first; bit 0x20
                    // set means another chunk follows.
                    b = polylineChars[index++] - 63;
                    result |= (b & 0x1f) << shift;
                    shift += 5;
                } while (b >= 0x20 && index < polylineChars.Length);

                if (index >= polylineChars.Length)
                {
                    break;
                }

                // Bit 0 carries the sign: an odd result is negated via ~(result >> 1), so 3 gives
                // -2. Each value is a delta added to the previous point.
                currentLat += (result & 1) == 1 ? ~(result >> 1) : (result >> 1);
                result = 0;
                shift = 0;
                do
                {
                    b = polylineChars[index++] - 63;
                    result |= (b & 0x1f) << shift;
                    shift += 5;
                } while (b >= 0x20 && index < polylineChars.Length);

                if (index >= polylineChars.Length && b >= 0x20)
                {
                    break;
                }

                currentLng += (result & 1) == 1 ? ~(result >> 1) : (result >> 1);
                // Coordinates are in units of 1e-5 degrees, so 3850000 becomes 38.5.
                yield return new Xamarin.Forms.GoogleMaps.Position(Convert.ToDouble(currentLat) / 100000.0, Convert.ToDouble(currentLng) / 100000.0);
            }
        }
    }
}
