using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Views.DynamicFields
{
    /// <summary>
    /// Shows a whole number field as text and reads the typed text back; blank or non-numeric text
    /// gives null.
    /// </summary>
    public class IntegerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return long.TryParse(value as string, out var number) ? number : (long?)null;
        }
    }
}
