/*
 * Maps a bound list item to an icon resource from Application.Current.Resources by checking, in a
 * fixed order, the review flag, then sync failure, then any other unsynced state, and only then
 * the expense's workflow state. Mileage and per diem expenses get their own variants of the
 * loading, failure and completed icons, while the other branches use one icon for every kind. The
 * first matching check decides the result, so reordering the checks changes which icon an expense
 * shows.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// Picks the list-row icon for an expense wrapped in a MenuItemSummarizedExpense; any other
    /// value type yields an empty string.
    /// </summary>
    public class ExpenseStateDetailToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }

            SummarizedExpense summarizedExpense = null;
            if (value is MenuItemSummarizedExpense menuItemSummarizedExpense)
            {
                summarizedExpense = menuItemSummarizedExpense.SummarizedExpense;
            }

            if (summarizedExpense == null)
            {
                return "";
            }

            // Check if is to review
            if (summarizedExpense.IsToReview)
            {
                // The review flag wins over everything else, so an expense that failed to sync but
                // is marked for review still shows this icon.
                return Application.Current.Resources["expense_withoutstate"];
            }

            SynchronizationState expenseSyncState = summarizedExpense.SyncState;
            bool isMileage = summarizedExpense is Mileage;
            // Every ternary below tests isMileage before isPerDiem, so if both flags were true the
            // mileage icon would win.
            bool isPerDiem = summarizedExpense is Expense && summarizedExpense.ExpenseTypeId == DTO.Enum.ExpenseTypeDTO.PerDiem;

            // If failed while saving or sync
            if (expenseSyncState == SynchronizationState.FailSyncing || expenseSyncState == SynchronizationState.FailSaving)
            {
                return isMileage ? Application.Current.Resources["mileage_expense_fail"]
                    : (isPerDiem ? Application.Current.Resources["per_diem_error"] : Application.Current.Resources["red_expense"]);
            }

            // Any sync state other than Synced or the two failures shows the loading icon, so
            // State is only read once the expense is synced. For example, a synced Mileage in
            // state Completed reaches the switch and gets car_expense.
            if (expenseSyncState != SynchronizationState.Synced)
            {
                return isMileage ? Application.Current.Resources["mileage_expense_loading"]
                    : (isPerDiem ? Application.Current.Resources["per_diem_loading"] : Application.Current.Resources["cloud_expense"]);
            }

            // Check the current expense state to display the correct icon
            switch (summarizedExpense.State)
            {
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.PreCompiled:
                    // PreCompiled reuses the unsynced loading icons, so it looks the same as an
                    // expense still waiting to sync.
                    return isMileage ? Application.Current.Resources["mileage_expense_loading"] : (isPerDiem ? Application.Current.Resources["per_diem_loading"] : Application.Current.Resources["cloud_expense"]);
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.DoubleSpendCancel:
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.OnBudget:
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.DoubleSpendConfirm:
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.CardTransactionPendingReconciled:
                    // These four states share the gray icon whatever the kind of expense.
                    return Application.Current.Resources["gray_expense"];
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.Error:
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.UploadFail:
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.CompiledWithoutData:
                    // This picks the same icons as the sync failure branch above, so the row looks
                    // the same whether saving, syncing or the server-side state failed.
                    return isMileage ? Application.Current.Resources["mileage_expense_fail"]
                        : (isPerDiem ? Application.Current.Resources["per_diem_error"] : Application.Current.Resources["red_expense"]);
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.InReview:
                    return Application.Current.Resources["need_metadata_expense"];
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.CardTransactionPendingNotReconciled:
                    return Application.Current.Resources["card_transaction_pending"];
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.Completed:
                    return isMileage ? Application.Current.Resources["car_expense"]
                        : (isPerDiem ? Application.Current.Resources["per_diem_ok"] : Application.Current.Resources["green_expense"]);
                case Galdetec.App.DTO.Enum.ExpenseStateEnum.Validated:
                    // Validated ignores the mileage and per diem variants and only switches on
                    // HasAlerts.
                    return summarizedExpense.HasAlerts ? Application.Current.Resources["alert_expense"] : Application.Current.Resources["green_expense"];
                // States not listed here show no icon.
                default:
                    // Returning an empty string here matches the result for a null or unwrapped
                    // value, so the row shows no image in any of these cases.
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
