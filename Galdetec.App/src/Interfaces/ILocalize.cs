/*
 * Declares culture handling: reading the current CultureInfo, setting the locale from a culture,
 * from a language string or with no argument, and setting the region.
 */
using System.Globalization;

namespace Galdetec.App.Interfaces
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);

        void SetLocale(string language);

        void SetLocale();

        void SetRegion();
    }
}
