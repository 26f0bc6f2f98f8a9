/*
 * Picks a text style from the application resources for an expense state, so a bound label can
 * look different per state. Any value that is not an ExpenseStateEnum, including null, yields the
 * string "-" instead of a Style. Only the one-way direction is supported.
 */
using Galdetec.App.DTO.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseStateToCategoryStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.GetType() != typeof(ExpenseStateEnum))
            {
                return "-";
            }

            var expenseState = value as ExpenseStateEnum? ?? default;
            // InReview and CardTransactionPendingNotReconciled share the E2.4 key,
            // CompiledWithoutData uses E2.5, and every other state falls to E2.6.
            return expenseState switch
            {
                ExpenseStateEnum.InReview => (Style)Application.Current.Resources["E2.4"],
                ExpenseStateEnum.CompiledWithoutData => (Style)Application.Current.Resources["E2.5"],
                ExpenseStateEnum.CardTransactionPendingNotReconciled => (Style)Application.Current.Resources["E2.4"],
                _ => (Style)Application.Current.Resources["E2.6"]
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
