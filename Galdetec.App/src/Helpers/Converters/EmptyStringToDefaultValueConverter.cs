/*
 * Shows a dash in a binding where a value has no text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// Null or empty text shows as "-".
    /// </summary>
    public class EmptyStringToDefaultValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The test uses ToString, so non-strings count too: 0 shows as 0. Whitespace is not
            // empty and passes through, and the original value, not its text, is returned.
            return string.IsNullOrEmpty(value?.ToString()) ? "-" : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
