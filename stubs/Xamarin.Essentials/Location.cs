// Stand-in for the Xamarin.Essentials package on the device side: only the members Galdetec calls.
using System;

namespace Xamarin.Essentials
{
    public enum DistanceUnits
    {
        Kilometers
    }

    public static class Location
    {
        private const double EarthRadiusInKilometers = 6371.0;

        /// <summary>
        /// The great-circle (haversine) distance between two points given in degrees.
        /// </summary>
        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
        {
            double deltaLatitude = ToRadians(latitudeEnd - latitudeStart);
            double deltaLongitude = ToRadians(longitudeEnd - longitudeStart);
            double a = Math.Sin(deltaLatitude / 2) * Math.Sin(deltaLatitude / 2)
                + Math.Cos(ToRadians(latitudeStart)) * Math.Cos(ToRadians(latitudeEnd))
                * Math.Sin(deltaLongitude / 2) * Math.Sin(deltaLongitude / 2);
            return EarthRadiusInKilometers * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
