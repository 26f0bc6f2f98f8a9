/*
 * Inverts a bound boolean, for one-way bindings only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class NegativeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool boolValue = false;

            if (value != null)
            {
                // Parsing the text lets the string "True" work as well as a bool. A null or
                // unparsable value returns false, not true.
                if (bool.TryParse(value.ToString(), out boolValue))
                {
                    return !boolValue;
                }
            }

            return boolValue;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
