using System;
using System.Text;
using Newtonsoft.Json;

namespace Galdetec.App.Core.Helpers
{
    public static class MD5
    {
        /// <summary>
        /// The MD5 of the value's JSON, as lower-case hex; equal content gives an equal string.
        /// </summary>
        public static string GetMd5String(object value)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(bytes)).ToLowerInvariant();
        }
    }
}
