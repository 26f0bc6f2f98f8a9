/*
 * Builds the secondary line shown under an expense in a menu list from a
 * MenuItemSummarizedExpense. A category text is formed first, preferring the item's
 * SubCategoryMenuItem, then the expense's Category, then "-". A completed mileage expense appends
 * its formula to that text. Otherwise the expense state either maps to a localized status message
 * or, for states without one, returns the category itself.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseToCategoryStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }

            SummarizedExpense expense = null;
            // Any value that is not a MenuItemSummarizedExpense, or one without a
            // SummarizedExpense, gives an empty string.
            MenuItemSummarizedExpense menuItemSummarizedExpense = (value as MenuItemSummarizedExpense);

            if (menuItemSummarizedExpense == null || menuItemSummarizedExpense.SummarizedExpense == null)
            {
                return "";
            }

            expense = menuItemSummarizedExpense.SummarizedExpense;
            // For example, an empty SubCategoryMenuItem with Category "Fuel" gives "Fuel", and
            // both empty give "-".
            string category = string.IsNullOrEmpty(menuItemSummarizedExpense.SubCategoryMenuItem)
                ? string.IsNullOrEmpty(expense.Category) ? "-" : expense.Category : menuItemSummarizedExpense.SubCategoryMenuItem;

            //MILEAGE VALIDATION
            if (expense is Mileage mileage && expense.State == ExpenseStateEnum.Completed)
            {
                // The "-" placeholder is dropped here, so a mileage with no category shows only
                // its Formula. Otherwise a space separates the category and the formula.
                return (category == "-" ? string.Empty : category + " ") + mileage.Formula;
            }

            switch (expense.State)
            {
                case ExpenseStateEnum.CardTransactionPendingNotReconciled:
                    return LiteralsHelper.GetLiteral("GaldetecCards_AddReceipt");
                case ExpenseStateEnum.InReview:
                    return LiteralsHelper.GetLiteral("SavedExpensesPageNotifyBar_NeedMetadata");
                case ExpenseStateEnum.CardTransactionPendingReconciled:
                case ExpenseStateEnum.OnBudget:
                    // Reconciled expenses show the pending reconciliation message. Unreconciled
                    // ones show the pending message, using its cancel variant when
                    // HasCancelBPOProcessEnabled is set. The cast to Expense is needed for
                    // IsReconciled.
                    return (expense as Expense).IsReconciled ?
                        LiteralsHelper.GetLiteral("SavedExpensesPage_PendingReconcilationMessage") :
                        (menuItemSummarizedExpense.HasCancelBPOProcessEnabled ?
                            LiteralsHelper.GetLiteral("SavedExpensesPage_PendingExpenseMessageWithCancelBpo")
                            : LiteralsHelper.GetLiteral("SavedExpensesPage_PendingExpenseMessage"));
                case ExpenseStateEnum.CompiledWithoutData:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_IncompleteExpenseMessage");
                case ExpenseStateEnum.UploadFail:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_UploadFailedMessage");
                case ExpenseStateEnum.PreCompiled:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_UploadingExpenseMessage");
                case ExpenseStateEnum.RecentlyUploaded:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_RecentlyUploadedExpenseMessage");
                case ExpenseStateEnum.DoubleSpendConfirm:
                    // DoubleSpendConfirm reuses the same literal as a reconciled pending expense.
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_PendingReconcilationMessage");
                case ExpenseStateEnum.DoubleSpendCancel:
                    return LiteralsHelper.GetLiteral("SavedExpensesPage_PendingUndoReconcilationMessage");
                default:
                    return category;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
