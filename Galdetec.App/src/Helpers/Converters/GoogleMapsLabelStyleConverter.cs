using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// Style of an address label: a valid address (true) is plain, an invalid one is marked like an empty required field.
    /// </summary>
    public class GoogleMapsLabelStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isValid && !isValid
                ? (Style)Application.Current.Resources["ExtendedLabelEmptyRequiredField"]
                : (Style)Application.Current.Resources["Body1BlackLeft"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
