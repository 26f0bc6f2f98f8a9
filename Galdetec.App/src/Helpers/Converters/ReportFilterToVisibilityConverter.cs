/*
 * Yields true when the bound ReportsFilterEnum value equals the integer given as the converter
 * parameter, so each view can be tied to one filter value.
 */
using System;
using System.Globalization;
using Galdetec.App.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ReportFilterToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays -1 when the value is not a ReportsFilterEnum.
            int enumValue = -1;

            if (value is ReportsFilterEnum reportsFilterEnum)
                enumValue = (int) reportsFilterEnum;

            // A parameter that does not parse leaves p at 0.
            int.TryParse(parameter.ToString(), out var p);


            return enumValue == p;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
