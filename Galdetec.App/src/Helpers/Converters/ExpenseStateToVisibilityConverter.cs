/*
 * Decides whether an element tied to a SummarizedExpense is visible. Error, RecentlyUploaded and
 * CompiledWithoutData hide it. PreCompiled, UploadFail and CardTransactionPendingReconciled show
 * it only when the expense is reconciled. Every other state shows it, and a null value hides it.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseStateToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            // This is a direct cast, so a value that is not a SummarizedExpense throws
            // InvalidCastException rather than returning false.
            SummarizedExpense expense = (SummarizedExpense)value;

            switch (expense.State)
            {
                case ExpenseStateEnum.Error:
                case ExpenseStateEnum.RecentlyUploaded:
                case ExpenseStateEnum.CompiledWithoutData:
                    return false;
                case ExpenseStateEnum.PreCompiled:
                case ExpenseStateEnum.UploadFail:
                case ExpenseStateEnum.CardTransactionPendingReconciled:
                    // Unlike the other cases, this needs the Expense subtype to read IsReconciled.
                    return (expense as Expense).IsReconciled;
                default:
                    return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
