using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Core.Helpers
{
    /// <summary>
    /// Device facts sent with each request (OS, AppVersion, Language) and read before uploads.
    /// </summary>
    public interface IDeviceInfoProvider
    {
        string OS { get; }

        string AppVersion { get; }

        string Language { get; }

        long AvailableMainMemory { get; }

        bool IsLowMainMemory { get; }

        long AvailableRemovableExternalStorage { get; }
    }

    /// <summary>
    /// The platform supplies the version, memory and storage figures; OS and Language are the same
    /// everywhere.
    /// </summary>
    public abstract class DeviceInfoProviderBase : IDeviceInfoProvider
    {
        public string OS => Device.RuntimePlatform;

        public string Language => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        public abstract string AppVersion { get; }

        public abstract string Identifier { get; }

        public abstract long AvailableMainMemory { get; }

        public abstract long TotalMainMemory { get; }

        public abstract bool IsLowMainMemory { get; }

        public abstract long AvailableRemovableExternalStorage { get; }
    }
}
