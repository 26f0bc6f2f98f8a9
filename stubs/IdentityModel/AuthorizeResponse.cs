// Stand-in for the IdentityModel package (3.x API): only the members Galdetec calls.
using System;
using System.Collections.Generic;

namespace IdentityModel.Client
{
    /// <summary>
    /// The values of an authorize redirect URL: its fragment when it has one, else its query.
    /// </summary>
    public class AuthorizeResponse
    {
        public AuthorizeResponse(string raw)
        {
            Values = new Dictionary<string, string>();

            string parameters = raw ?? string.Empty;
            int fragment = parameters.IndexOf('#');
            int query = parameters.IndexOf('?');
            if (fragment >= 0)
            {
                parameters = parameters.Substring(fragment + 1);
            }
            else if (query >= 0)
            {
                parameters = parameters.Substring(query + 1);
            }

            foreach (string parameter in parameters.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = parameter.IndexOf('=');
                string key = equals < 0 ? parameter : parameter.Substring(0, equals);
                string value = equals < 0 ? string.Empty : parameter.Substring(equals + 1);
                Values[Decode(key)] = Decode(value);
            }
        }

        public Dictionary<string, string> Values { get; }

        public string Code => Values.TryGetValue("code", out string code) ? code : null;

        private static string Decode(string value)
        {
            return Uri.UnescapeDataString(value.Replace('+', ' '));
        }
    }
}
