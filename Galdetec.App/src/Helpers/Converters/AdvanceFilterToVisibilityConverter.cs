/*
 * Returns true only when the bound value is an AdvancesFilterEnum whose integer value equals the
 * integer parsed from the converter parameter. Any other value keeps -1 and does not match.
 */
using Galdetec.App.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class AdvanceFilterToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var filterEnum = -1;
            if (value is AdvancesFilterEnum)
            {
                filterEnum = (int)value;
            }

            // An unparsable parameter leaves comparation at 0, so it then matches the enum member
            // whose value is 0.
            int.TryParse(parameter.ToString(), out int comparation);

            return filterEnum == comparation;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
