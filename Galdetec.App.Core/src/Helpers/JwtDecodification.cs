using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Galdetec.App.Core.Helpers
{
    /// <summary>
    /// Reads values from the payload of a JWT without checking its signature.
    /// </summary>
    public static class JwtDecodification
    {
        /// <summary>
        /// The token's "exp" claim (seconds since 1970-01-01 UTC) as a UTC DateTime.
        /// </summary>
        public static DateTime GetTokenExpirationTime(string token)
        {
            return DateTimeOffset.FromUnixTimeSeconds(GetClaims(token).Value<long>("exp")).UtcDateTime;
        }

        /// <summary>
        /// The token's "nonce" claim, or null when it has none.
        /// </summary>
        public static string GetTokenNonce(string token)
        {
            return GetClaims(token).Value<string>("nonce");
        }

        private static JObject GetClaims(string token)
        {
            var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
        }
    }
}
