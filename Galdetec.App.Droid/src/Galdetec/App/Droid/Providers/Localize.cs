/*
 * Bridges Android's Java default locale and .NET thread cultures, registered as the Xamarin.Forms
 * ILocalize dependency. GetCurrentCultureInfo converts the Java default locale into a CultureInfo,
 * remapping tags .NET does not accept and falling back first to the bare language code and then to
 * "en". The parameterless and string SetLocale overloads change the Java default locale and the
 * app's resource configuration, while SetLocale(CultureInfo) and SetRegion only change the current
 * thread's .NET cultures, so each side has to be set separately.
 */
using System.Threading;
using Android.App;
using Android.Content.Res;
using Galdetec.App.Interfaces;
using Java.Util;
using Application = Android.App.Application;
using System;
using System.Globalization;

[assembly: Xamarin.Forms.Dependency(typeof(Galdetec.App.Droid.Providers.Localize))]
namespace Galdetec.App.Droid.Providers
{
    public class Localize : ILocalize
    {
        public void SetLocale()
        {
            // Reduces the current locale to its two-letter language, dropping the region: Java
            // default es_MX becomes culture es-MX, then language es, then Locale("es").
            var androidLanguage = GetCurrentCultureInfo().TwoLetterISOLanguageName;
            Java.Util.Locale androidLocale;
            androidLocale = !string.IsNullOrEmpty(androidLanguage) ? new Java.Util.Locale(androidLanguage) : new Java.Util.Locale("en-US");

            Java.Util.Locale.Default = androidLocale;
            var config = new Configuration { Locale = androidLocale };
            // Applies the locale to the application context's resources, so resource lookups made
            // after this call use it.
            Application.Context.Resources.UpdateConfiguration(config, Application.Context.Resources.DisplayMetrics);
        }

        public void SetLocale(string language)
        {
            Java.Util.Locale androidLocale;
            androidLocale = !string.IsNullOrEmpty(language) ? new Java.Util.Locale(language) : new Java.Util.Locale("en-US");

            Java.Util.Locale.Default = androidLocale;
            var config = new Configuration { Locale = androidLocale };
            Application.Context.Resources.UpdateConfiguration(config, Application.Context.Resources.DisplayMetrics);
        }

        public void SetLocale(System.Globalization.CultureInfo ci)
        {
            // Only the calling thread's cultures change; other threads keep theirs.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            Console.WriteLine("CurrentCulture set: " + ci.Name);
        }

        public void SetRegion()
        {
            var ci = GetCurrentCultureInfo();
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            Console.WriteLine("CurrentCulture set: " + ci.Name);
        }

        public System.Globalization.CultureInfo GetCurrentCultureInfo()
        {
            var netLanguage = "en";
            var androidLocale = Java.Util.Locale.Default; 
            // Java writes locales with underscores while .NET expects hyphens, so pt_BR becomes
            // pt-BR before the tag remapping.
            netLanguage = AndroidToDotnetLanguage(androidLocale.ToString().Replace("_", "-")); 
            
            if(netLanguage == "es")
            {
                netLanguage = "es-ES";
            }

            System.Globalization.CultureInfo ci = null;
            try
            {
                ci = new System.Globalization.CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException ce)
            {
                // Fallback with Major Language
                try
                {
                    var fallbackTo = ToDotnetFallbackLanguage(new PlatformCulture(netLanguage));
                    System.Console.WriteLine(netLanguage + " failed, trying " + fallbackTo + " (" + ce.Message + ")");
                    ci = new System.Globalization.CultureInfo(fallbackTo);
                }
                catch (CultureNotFoundException ce1)
                {
                    System.Console.WriteLine(netLanguage + " couldn't be set, using 'en' (" + ce1.Message + ")");

                    ci = new System.Globalization.CultureInfo("en");
                }
            }
            return ci;
        }

        /// <summary>
        /// Only exact matches on the listed tags are rewritten; any other tag, for example fr-FR,
        /// passes through unchanged.
        /// </summary>
        string AndroidToDotnetLanguage(string androidLanguage)
        {
            System.Console.WriteLine("Android Language:" + androidLanguage);
            var netLanguage = androidLanguage;

            // make sure it's a valid language
            switch (androidLanguage)
            {
                case "ms-BN":   // "Malaysian (Brunei)"
                case "ms-MY":   // "Malaysian (Malaysia)"
                case "ms-SG":   // "Malaysian (Singapore)"
                    netLanguage = "ms"; // closest supported
                    break;
                case "in-ID":  // "Indonesian (Indonesia)" has different code in .NET
                    netLanguage = "id-ID"; // correct code for .NET
                    break;
                case "gsw-CH":  // "Schwiizertüütsch (Swiss German)"
                    netLanguage = "de-CH"; // closest supported
                    break;
            }
            System.Console.WriteLine(".NET Language/Locale:" + netLanguage);
            return netLanguage;
        }

        string ToDotnetFallbackLanguage(PlatformCulture platCulture)
        {
            System.Console.WriteLine(".NET Fallback Language:" + platCulture.LanguageCode);
            var netLanguage = platCulture.LanguageCode;

            switch (platCulture.LanguageCode)
            {
                case "gsw":
                    netLanguage = "de-CH"; // closest supported
                    break;
            }
            System.Console.WriteLine(".NET Fallback Language/Locale:" + netLanguage + " (application-specific)");
            return netLanguage;
        }
    }
}
