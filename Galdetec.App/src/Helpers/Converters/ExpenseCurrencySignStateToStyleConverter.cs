/*
 * Picks a text style for a SummarizedExpense. Gray (Body1GrayLeft) is used while it is still being
 * read, or is marked BusinessOrPrivate without an amount. Everything else, including other value
 * types, gets Body1BlackLeft.
 */
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseCurrencySignStateToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SummarizedExpense expense)
            {
                // BusinessOrPrivate turns gray only when Ammount is null or zero. For example,
                // 12.5 falls through and stays black.
                if (expense.State == ExpenseStateEnum.BusinessOrPrivate &&
                    (!expense.Ammount.HasValue || expense.Ammount.Value == 0))
                {
                    return Application.Current.Resources["Body1GrayLeft"];
                }
                // Reading states are gray whatever the amount is.
                if (expense.State == ExpenseStateEnum.ReadingFailed || expense.State == ExpenseStateEnum.ReadingSuccess)
                {
                    return Application.Current.Resources["Body1GrayLeft"];
                }
            }
            return Application.Current.Resources["Body1BlackLeft"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
