/*
 * Static entry points for app texts. Each property passes its own name, through nameof, as the key
 * to LiteralsHelper.GetLiteral on every read. The text therefore reflects whatever literals are
 * loaded at that moment, and a property's name must equal its key exactly.
 */
using System.Globalization;
using Galdetec.App.Helpers;

namespace Galdetec.App.Resources
{
    /// <summary>
    /// App texts by key, read from the loaded literals (Resources.Dictionary), which follow the
    /// device language; Culture records the culture the app last applied.
    /// </summary>
    public class AppResources
    {
        /// <summary>
        /// Only stored; none of the properties below read it for their lookup.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Renaming a property changes the key it asks for. To add a text, add a property named
        /// exactly after its literal key.
        /// </summary>
        public static string CommonResources_CheckNetwork => LiteralsHelper.GetLiteral(nameof(CommonResources_CheckNetwork));
        public static string CommonResources_Retry => LiteralsHelper.GetLiteral(nameof(CommonResources_Retry));
        public static string LoginPage_Incorrectuser => LiteralsHelper.GetLiteral(nameof(LoginPage_Incorrectuser));
        public static string LoginPage_Login => LiteralsHelper.GetLiteral(nameof(LoginPage_Login));
        public static string MobileSecurity_CertificatePinning => LiteralsHelper.GetLiteral(nameof(MobileSecurity_CertificatePinning));
        public static string Tutorial_Skip => LiteralsHelper.GetLiteral(nameof(Tutorial_Skip));
        public static string Tutorial_Slide1 => LiteralsHelper.GetLiteral(nameof(Tutorial_Slide1));
        public static string Tutorial_Slide1_Title => LiteralsHelper.GetLiteral(nameof(Tutorial_Slide1_Title));
        public static string Tutorial_Slide2 => LiteralsHelper.GetLiteral(nameof(Tutorial_Slide2));
        public static string Tutorial_Slide2_Title => LiteralsHelper.GetLiteral(nameof(Tutorial_Slide2_Title));
        public static string Tutorial_Slide3 => LiteralsHelper.GetLiteral(nameof(Tutorial_Slide3));
        public static string Tutorial_Slide3_Title => LiteralsHelper.GetLiteral(nameof(Tutorial_Slide3_Title));
    }
}
