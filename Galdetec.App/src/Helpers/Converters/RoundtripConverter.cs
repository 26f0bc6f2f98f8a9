/*
 * Maps a roundtrip flag to a checkbox image resource: only a boxed true selects the active image,
 * while false, null or a non-bool value gives the default one.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class RoundtripConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool needsRoundtrip && needsRoundtrip == true)
                return Application.Current.Resources["checkbox_active"];

            return Application.Current.Resources["checkbox_default"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }



    }
}
