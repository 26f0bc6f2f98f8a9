namespace Galdetec.App.Droid.Providers
{
    /// <summary>
    /// A culture name as the platform writes it ("en_US" or "en-US"); LanguageCode is its language
    /// part ("en").
    /// </summary>
    public class PlatformCulture
    {
        public PlatformCulture(string platformCultureString)
        {
            LanguageCode = platformCultureString.Replace("_", "-").Split('-')[0];
        }

        public string LanguageCode { get; }
    }
}
