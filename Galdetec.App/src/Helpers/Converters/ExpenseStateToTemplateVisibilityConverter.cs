/*
 * Compares an expense state with a number given as ConverterParameter. A match returns true, so
 * one of several templates can be shown.
 */
using System.Globalization;
using System;
using Xamarin.Forms;
using Galdetec.App.DTO.Enum;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseStateToTemplateVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int.TryParse(value.ToString(), out int state);

            // Enum values are collapsed: underlying value 1 stays 1 and any other becomes 2, so an
            // enum whose value is 5 matches parameter "2". Non-enum values keep whatever
            // int.TryParse read from their text, or 0 when parsing failed.
            if (value is ExpenseStateEnum)
            {
                state = (int)value;

                if (state != 1)
                {
                    state = 2;
                }
            }

            int.TryParse(parameter.ToString(), out int requestedOption);
            return state == requestedOption;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
