/*
 * Chooses the date-picker style from an expense state. OnBudget and
 * CardTransactionPendingReconciled get Body1GrayLeft_DatePicker, and every other state, null, or
 * non-enum value gets Body1BlackLeft_DatePicker.
 */
using Galdetec.App.DTO.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseStateToStyleDatePickerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The is pattern is false for null or a non-enum value, so those cases pick the black
            // style.
            bool result = value is ExpenseStateEnum state
                && (state == ExpenseStateEnum.OnBudget || state == ExpenseStateEnum.CardTransactionPendingReconciled);
            return result
                ? (Style)Application.Current.Resources["Body1GrayLeft_DatePicker"]
                : (Style)Application.Current.Resources["Body1BlackLeft_DatePicker"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
