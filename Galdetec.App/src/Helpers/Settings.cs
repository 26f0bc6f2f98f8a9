/*
 * Holds a private settings key and default, plus a public, writable static FireBaseKey.
 */
namespace Galdetec.App.Helpers
{
    public static class Settings
    {
        private const string SettingsKey = "settings_key";
        private static readonly string SettingsDefault = string.Empty;
        public static string FireBaseKey = "";
    }
}
