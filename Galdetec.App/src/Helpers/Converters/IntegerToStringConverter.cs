/*
 * Shows an int as its text and parses text back into an int, so it supports two-way bindings. A
 * non-int value shows as an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class IntegerToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string day = string.Empty;
            if (value is int)
            {
                day = value.ToString();
            }
            return day;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text that does not parse, such as "" or "12a", returns null to the binding source.
            if (int.TryParse(value as string, out int number))
            {
                return number;
            }
            return null;
        }
    }
}
