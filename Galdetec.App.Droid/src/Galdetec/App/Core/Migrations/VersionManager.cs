/*
 * Reports the installed app version by parsing the Android package's version name into a Version.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Galdetec.App.Core.Migrations
{
    public class VersionManager : VersionManagerBase
    {
        private Context context;

        public VersionManager(ISQLiteDatabase database, Context context)
            : base(database)
        {
            this.context = context;
        }

        public override Version GetCurrentVersion()
        {
            var versionCode = context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.MetaData).VersionName;
            Version currentVersion;

            // TryParse needs two to four numeric parts: "2.3.1" succeeds, while "2" or
            // "2.3.1-beta" falls through to the FormatException.
            if (Version.TryParse(versionCode, out currentVersion))
            {
                return currentVersion;
            }

            throw new FormatException("Invalid version format");
        }
    }
}
