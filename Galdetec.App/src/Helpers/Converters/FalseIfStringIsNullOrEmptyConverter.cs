/*
 * Turns text into a visibility-style boolean for a binding.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// False for null or empty text, true otherwise.
    /// </summary>
    public class FalseIfStringIsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Because of the string cast, any non-string value, such as the number 5, gives false.
            // Whitespace-only text gives true.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
