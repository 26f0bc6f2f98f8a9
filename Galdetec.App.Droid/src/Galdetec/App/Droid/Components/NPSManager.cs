/*
 * Starts the survey SDK on the current activity, identifies the user by a trimmed, lower-cased
 * email and a creation time, picks the survey language from the current UI culture, and then shows
 * the survey.
 */
using Com.Galvemex.Androidsdk;
using Galdetec.App.Interfaces;
using Plugin.CurrentActivity;
using Globalization = System.Globalization;

namespace Galdetec.App.Droid.Components
{
    /// <summary>
    /// Shows the Galvemex NPS survey for the current user in the current activity.
    /// </summary>
    public class NPSManager : INPSManager
    {
        public void LoadNPS(System.Tuple<string, long> NPSparameters)
        {
            var application = CrossCurrentActivity.Current.Activity;
            var galvemex = Galvemex.Init(application, "YOUR_GALVEMEX_CLIENT_ID", "YOUR_GALVEMEX_ACCOUNT_TOKEN");

            galvemex.SetEndUserEmail(NPSparameters.Item1.Trim().ToLower());
            galvemex.SetEndUserCreatedAt(NPSparameters.Item2);
            // Matching uses the culture name: only the neutral names and these four specific
            // regions map to a language, so for example "es-MX" or "pt-BR" falls back to English.
            switch (Globalization.CultureInfo.CurrentCulture.ToString())
            {
                case "es":
                case "es-ES":
                    galvemex.SetLanguageCode("ES");
                    break;
                case "pt":
                case "pt-PT":
                    galvemex.SetLanguageCode("PT");
                    break;
                case "fr":
                case "fr-FR":
                    galvemex.SetLanguageCode("FR");
                    break;
                case "it":
                case "it-IT":
                    galvemex.SetLanguageCode("IT");
                    break;
                default:
                    galvemex.SetLanguageCode("EN");
                    break;
            }
            galvemex.Survey();

        }
    }
}
