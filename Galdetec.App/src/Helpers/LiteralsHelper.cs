/*
 * Looks up localized text by key. A null or empty key gives an empty string, and a key absent from
 * the resource dictionary is returned unchanged.
 */
using Galdetec.App.Resources;

namespace Galdetec.App.Helpers
{
    public static class LiteralsHelper
    {
        public static string GetLiteral(string resourceKey)
        {
            if (string.IsNullOrEmpty(resourceKey))
            {
                return "";
            }

            if (!Resources.Resources.Dictionary.ContainsKey(resourceKey))
            {
                return resourceKey;
            }

            return Resources.Resources.Dictionary[resourceKey];
        }
    }
}
