using System.Linq;
using Android.OS;
using Galdetec.App.Interfaces;

namespace Galdetec.App.Droid.Core
{
    /// <summary>
    /// A device counts as rooted when its build is signed with test keys or when an su binary or
    /// the Superuser app is where rooting tools put them.
    /// </summary>
    public class RootManager : IRootManager
    {
        private static readonly string[] RootPaths =
        {
            "/system/app/Superuser.apk",
            "/sbin/su",
            "/system/bin/su",
            "/system/xbin/su",
            "/data/local/xbin/su",
            "/data/local/bin/su",
            "/system/sd/xbin/su",
            "/system/bin/failsafe/su",
            "/data/local/su",
            "/su/bin/su"
        };

        public bool IsDeviceRooted()
        {
            var tags = Build.Tags;
            if (tags != null && tags.Contains("test-keys"))
            {
                return true;
            }

            return RootPaths.Any(path => new Java.IO.File(path).Exists());
        }
    }
}
