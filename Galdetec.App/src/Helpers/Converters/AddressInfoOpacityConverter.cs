/*
 * Maps an address's blocked flag to the opacity of its view in a binding.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// A blocked address (true) is shown half faded.
    /// </summary>
    public class AddressInfoOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true dims the view; false, null and any non-boolean, such as the string
            // "true", give 1.0. Doubles are returned to suit an Opacity target.
            return value is bool isBlocked && isBlocked ? 0.5 : 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
