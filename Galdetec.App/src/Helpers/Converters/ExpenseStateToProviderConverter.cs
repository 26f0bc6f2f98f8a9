/*
 * Produces the provider text shown for an expense in a list. Sync failures are checked first and
 * take priority over the expense state. Each state that is still in progress or has failed then
 * maps to a localized status literal. The remaining states show the expense's own Provider, with
 * "-" used when it is empty. A value that is not a SummarizedExpense also yields "-".
 */
using System;
using System.Globalization;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseStateToProviderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is SummarizedExpense expense))
            {
                return "-";
            }

            // SyncState check
            if (expense.SyncState == SynchronizationState.FailSyncing || expense.SyncState == SynchronizationState.FailSaving)
            {
                // Because this check comes before the State switch, a FailSyncing or FailSaving
                // expense shows this literal whatever its State is.
                return LiteralsHelper.GetLiteral("SavedExpensesPage_SyncFailedExpenseProvider");
            }

            // State check
            switch (expense.State)
            {
                case ExpenseStateEnum.PreCompiled:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_UploadingExpenseProvider");
                case ExpenseStateEnum.CardTransactionPendingReconciled:
                    // The cast to Expense is needed to read IsReconciled. A reconciled card
                    // transaction shows its provider, or "-" when that is empty, and an
                    // unreconciled one shows the pending literal.
                    return (expense as Expense).IsReconciled ?
                        (!string.IsNullOrEmpty(expense.Provider) ? expense.Provider : "-") :
                        LiteralsHelper.GetLiteral("SavedExpensesPage_PendingExpenseProvider");
                case ExpenseStateEnum.CompiledWithoutData:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_IncompleteExpenseProvider");
                case ExpenseStateEnum.OnBudget:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_ValidatingExpenseProvider");
                case ExpenseStateEnum.UploadFail:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_UploadFailedProvider");
                case ExpenseStateEnum.Error:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_ExpenseErrorProvider");
                case ExpenseStateEnum.RecentlyUploaded:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_RecentlyUploadedExpenseProvider");
                default:
                    // Reached by any state not listed above, such as Completed. For example, an
                    // empty Provider gives "-".
                    return string.IsNullOrEmpty(expense.Provider) ? "-" : expense.Provider;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
