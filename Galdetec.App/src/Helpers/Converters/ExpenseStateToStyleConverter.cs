/*
 * Chooses the entry style for an expense form field. It uses the gray Body1GrayLeft_ExtendedEntry
 * style while the state is OnBudget or CardTransactionPendingReconciled, and the black one
 * otherwise.
 */
using Galdetec.App.DTO.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseStateToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast gives null for null or non-enum values. Null compares unequal to both
            // states, so those values get the black style.
            ExpenseStateEnum? state = value as ExpenseStateEnum?;
            bool result = state == ExpenseStateEnum.OnBudget || state == ExpenseStateEnum.CardTransactionPendingReconciled;
            return result
                ? (Style)Application.Current.Resources["Body1GrayLeft_ExtendedEntry"]
                : (Style)Application.Current.Resources["Body1BlackLeft_ExtendedEntry"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
