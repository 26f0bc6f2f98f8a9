// Stand-in for the IdentityModel package (3.x API): only the members Galdetec calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IdentityModel.Client
{
    public class RequestUrl
    {
        private readonly string _baseUrl;

        public RequestUrl(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        /// <summary>
        /// The base URL with the values appended as its query. Values are a string dictionary or
        /// an object whose public properties name them; null values are left out.
        /// </summary>
        public string Create(object values)
        {
            string query = string.Join("&", ToPairs(values)
                .Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));
            if (query.Length == 0)
            {
                return _baseUrl;
            }

            return _baseUrl + (_baseUrl.Contains("?") ? "&" : "?") + query;
        }

        internal static IEnumerable<KeyValuePair<string, string>> ToPairs(object values)
        {
            if (values == null)
            {
                return Enumerable.Empty<KeyValuePair<string, string>>();
            }

            IEnumerable<KeyValuePair<string, string>> pairs = values as IEnumerable<KeyValuePair<string, string>>
                ?? values.GetType().GetProperties()
                    .Where(property => property.CanRead && property.GetIndexParameters().Length == 0)
                    .Select(property => new KeyValuePair<string, string>(property.Name, property.GetValue(values)?.ToString()));
            return pairs.Where(pair => pair.Value != null).ToList();
        }
    }
}
