/*
 * Declares expense storage and reconciliation. Expenses are read by id, seed, external id or
 * report, and saved with or without sync. Separate save and load methods handle dynamic field
 * values, custom VAT amounts, bank movements and per diem. Bank movements are typed as Expense, so
 * reconciliation methods pair an expense with bank movement external ids and mark them reconciled
 * or not. Load methods take data entities, while most save methods take DTOs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.DTO;
using Xamarin.Forms;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IExpenseManager
    {
        IEnumerable<Expense> GetSavedExpensesCurrentUser();
        IEnumerable<Expense> GetReportExpensesCurrentUser(int profileId, int reportId);
        IEnumerable<Expense> GetReportToReviewExpenses(int profileId, int reportId);
        Expense GetExpense(int id);
        Expense GetExpense(string seed);
        Expense GetExpenseByExternalId(string externalId);
        Expense GetExpenseByBankMovementExternalId(string externalId);
        IEnumerable<Expense> GetExpensesReadyWithoutReport();
        IEnumerable<Expense> GetPendingExpenses();
        Task<ImageSource> GetExpenseImage(Expense expense);
        bool ExpenseIsRealTimeReconcilable(PaymentType paymentType, Expense expense);
        IEnumerable<Expense> GetReconcilableBankMovements(int paymentTypeId);
        IEnumerable<Expense> GetReconcilableExpenses(int paymentTypeId);
        /// <summary>
        /// The NoSync methods are separate from SaveExpense. AddExpenseNoSync returns an Expense,
        /// while the two update variants return nothing.
        /// </summary>
        Expense AddExpenseNoSync(Expense expense);
        void UpdateExpenseNoSync(Expense expense);
        void UpdateFullExpenseNoSync(Expense expense);
        Expense SaveExpense(Expense expense);
        void DeleteExpense(Expense expense);
        void SaveDynamicFieldValues(Expense expense);
        void LoadDynamicFieldValues(IEnumerable<Data.Entities.Expense> expenses);
        void SaveCustomVATRateAmounts(Expense expense);
        void LoadCustomVATRateAmounts(IEnumerable<Data.Entities.Expense> expenses);
        void ConcilieCapture(string seed, string externalId);
        void UpdateFavouriteValues(IEnumerable<FavouriteValue> newFavouriteValues);
        void CheckProcessingTimeAndSendReportIfNeeded(SummarizedExpense ep);
        void DeleteAllExpensesWaitingToBeProcessedLongTime(int? idProfile);
        /// <summary>
        /// Takes several bank movement external ids and one flag that applies to all of them, yet
        /// returns a single Expense.
        /// </summary>
        Expense UpdateBankMovementsReconciliationState(IEnumerable<string> bankMovementsExternalId, bool isReconciled);
        void UnreconcileBankMovements(string expenseExternalId);
        void DeleteAllExpenseBankMovementsByProfileId();
        void DeleteExpenseBankMovements(string expenseExternalId);
        /// <summary>
        /// Overloaded for a DTO and for a data entity.
        /// </summary>
        void SaveExpenseBankMovements(Expense expense);
        void SaveExpenseBankMovements(Data.Entities.Expense expense);
        Expense AddExpenseToReconcile(Expense bankMovement);
        /// <summary>
        /// Together with GetExpenseImage, the two Download methods are the only asynchronous
        /// members. Each returns an Expense for an external id.
        /// </summary>
        Task<Expense> DownloadAndSaveBankMovement(string externalId);
        Task<Expense> DownloadAndSaveExpense(string externalId);
        PerDiemExpense GetPerDiemExpenseByExternalId(string externalId);
        void SavePerDiemExpense(Expense expense);
        void LoadPerDiem(IEnumerable<Data.Entities.Expense> updates);
        void UpdatePerDiemExpense(Data.Entities.PerDiemExpense perDiem);
        void DeletePerDiemExpenseByExpenseExternalId(string expenseExternalId);
        void LoadExpenseBankMovements(IEnumerable<Data.Entities.Expense> expenses);
    }
}
