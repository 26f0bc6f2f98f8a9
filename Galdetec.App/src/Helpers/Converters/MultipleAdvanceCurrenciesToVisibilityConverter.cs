/*
 * Turns an Advance into a boolean for a visibility binding.
 */
using System;
using System.Globalization;
using System.Linq;
using Galdetec.App.DTO;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// True for an advance in more than one currency.
    /// </summary>
    public class MultipleAdvanceCurrenciesToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not an Advance, a null Currencies, or exactly one currency gives
            // false. The result is a boolean, not a visibility enum, so it suits IsVisible.
            return value is Advance advance && advance.Currencies != null && advance.Currencies.Count() > 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
