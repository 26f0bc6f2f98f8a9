/*
 * Rewrites a key/value parameter text into JSON and reads it into a dictionary. A null input or a
 * null JSON result gives an empty dictionary.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.Helpers
{
    public static class NotificationHelper
    {
        public static Dictionary<string, string> GetNotificationParameters(string parameters)
        {
            var notificationParameters = new Dictionary<string, string> { };
            if (parameters != null)
            {
                // All spaces and newlines are removed, including any inside values. For example,
                // "({Key=a;Value=b;})" becomes [{ "Key" : "a" , "Value" : "b"}] after the
                // replacements.
                parameters = parameters.Replace("\n", "");
                parameters = parameters.Replace(" ", "");
                parameters = parameters.Replace("(", "[");
                parameters = parameters.Replace(")", "]");
                parameters = parameters.Replace("{Key=", "{ \"Key\" : \"");
                parameters = parameters.Replace("Value=", "\" , \"Value\" : \"");
                parameters = parameters.Replace(";", "\"");
                // The semicolon closing each key meets the quote opened by the Value replacement,
                // and collapsing the doubled quote leaves valid JSON.
                parameters = parameters.Replace("\"\"", "\"");

                var retrievedParameters = JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(parameters);

                if (retrievedParameters != null)
                {
                    // ToDictionary throws ArgumentException if the same key appears twice.
                    notificationParameters = retrievedParameters.ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);
                }
            }

            return notificationParameters;
        }
    }
}
