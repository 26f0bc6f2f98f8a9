/*
 * Yields true only when the bound value is a SummarizedExpense in the
 * CardTransactionPendingReconciled state, for use as a visibility binding. A null or other object
 * gives false rather than an exception, and ConvertBack throws NotImplementedException.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseStateToPendingIconVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is SummarizedExpense expense && expense.State == ExpenseStateEnum.CardTransactionPendingReconciled;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
