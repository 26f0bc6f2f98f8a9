// Stand-in for the Xamarin.Essentials package on the device side: only the members Galdetec calls.
using System;
using System.IO;
using System.Reflection;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Keeps the versions this install has launched, one a line, in a small settings file. The
    /// first look in a process records the running version; a launch is the first ever when the
    /// file did not exist yet.
    /// </summary>
    public static class VersionTracking
    {
        private static readonly object _lock = new object();
        private static string _trackedFile;
        private static bool _isFirstLaunchEver;

        /// <summary>
        /// The settings file of this install. A test points it at a folder of its own to start
        /// from a fresh install.
        /// </summary>
        public static string SettingsFile { get; set; } = Path.Combine(DefaultFolder(), "Galdetec", "VersionTracking.txt");

        public static bool IsFirstLaunchEver
        {
            get
            {
                lock (_lock)
                {
                    Track();
                    return _isFirstLaunchEver;
                }
            }
        }

        private static void Track()
        {
            string file = SettingsFile;
            if (file == _trackedFile)
            {
                return;
            }

            _trackedFile = file;
            _isFirstLaunchEver = !File.Exists(file);

            string version = (Assembly.GetEntryAssembly() ?? typeof(VersionTracking).Assembly).GetName().Version?.ToString() ?? "0.0";
            string[] versions = _isFirstLaunchEver ? new string[0] : File.ReadAllLines(file);
            if (Array.IndexOf(versions, version) < 0)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                File.AppendAllLines(file, new[] { version });
            }
        }

        private static string DefaultFolder()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return string.IsNullOrEmpty(folder) ? Path.GetTempPath() : folder;
        }
    }
}
