/*
 * Reads one value from the app's managed configuration (Android application restrictions). The key
 * is first looked up among the restrictions declared in the package manifest, and only a declared
 * key is read from the current restrictions bundle. Any failure is reported to App Center and
 * treated like a missing key.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;

using Galdetec.App.Interfaces;

using Microsoft.AppCenter.Crashes;

namespace Galdetec.App.Droid.Components
{
    public class AppConfig : IAppConfig
    {
        public string GetConfiguration(string configurationKey)
        {
            try
            {
                var restrictionsManager = (RestrictionsManager)Application.Context.GetSystemService(Context.RestrictionsService);
                // This is the bundle of values currently set for the app; the manifest list below
                // only decides which keys may be read from it.
                var appRestrictions = restrictionsManager.ApplicationRestrictions;

                IList<RestrictionEntry> restrictions = restrictionsManager.GetManifestRestrictions(Application.Context.PackageName);

                if (restrictions != null)
                {
                    foreach (RestrictionEntry entry in restrictions)
                    {
                        string key = entry.Key;
                        // A key that is declared but has no value set gives null from
                        // Bundle.GetString, not an empty string.
                        if (key == configurationKey)
                            return appRestrictions.GetString(key);
                    }
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            // Reached when the manifest declares no matching key, when it declares no restrictions
            // at all, or after an exception.
            return string.Empty;
        }
    }
}
