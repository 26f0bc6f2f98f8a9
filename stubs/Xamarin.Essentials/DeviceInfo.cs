// Stand-in for the Xamarin.Essentials package on the device side: only the members Galdetec calls.
using System;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static bool operator ==(DevicePlatform left, DevicePlatform right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DevicePlatform left, DevicePlatform right)
        {
            return !left.Equals(right);
        }

        public bool Equals(DevicePlatform other)
        {
            return string.Equals(_name, other._name, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return obj is DevicePlatform other && Equals(other);
        }

        public override int GetHashCode()
        {
            return _name?.GetHashCode() ?? 0;
        }
    }

    /// <summary>
    /// The stand-in device: an Android phone.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// These are fixed values: the stub always reports the same Android phone.
        /// Xamarin.Essentials reads the platform, maker, model and OS version from the device the
        /// app is running on.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string Manufacturer => "Galdetec";

        public static string Model => "AndroidDevice stand-in";

        public static string VersionString => "11";
    }
}
