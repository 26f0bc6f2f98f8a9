/*
 * Numbers error outcomes from 0 up to 51. Two of the later names are aliases that reuse earlier
 * codes, so 49 and 52 carry no name. A shared code such as 14 belongs to either of its two names.
 */
using System;
namespace Galdetec.App.DTO.Enum
{
    public enum ErrorResponse
    {
        FailGetCurrentUser = 0,
        FailGetReport = 1,
        FailGetExpense = 2,
        FailCheckRequiredFieldsExpense = 3,
        FailCheckRequiredFieldsReport = 4,
        FailCheckRequiredFieldsAdvance = 5,
        OverlapReportPeriod = 6,
        ExpenseOutReportPeriod = 7,
        FailCheckReportRules = 8,
        FailCreateFastReport = 9,
        FailCreateCustomReport = 10,
        FailEditHeaderRecoveredReport = 11,
        FailEditReportHeader = 12,
        FailAddExpenseRecoveredReport = 13,
        FailQuiteExpenseFromReport = 14,
        FailAttachImageToExpense = 15,
        FailUserWithOutAdmin = 16,
        FailUserCanNotCreateAdvances = 17,
        FailMaximumAmountExceeded = 18,
        FailAdvanceWithPickupDateInPast = 19,
        FailAdvanceWithoutAmountOrCurrency = 20,
        FailUpdateAdvanceWrongStatus = 21,
        FailAdvanceNotFound = 22,
        FailAddAdvanceRecoveredReport = 23,
        FailExchangeRateIsNull = 24,
        FailAdvanceDuplicated = 25,
        FailWorkflowNotFound = 26,
        FailCardTransactionNotFound = 27,
        FailExpenseDuplicated = 28,
        FailCardTransactionAlreadyConciliated = 29,
        FailCheckRequiredFieldsCardTransaction = 30,
        FailPaymentTypeNoRealTimeReconcilable = 31,
        FailCheckPaymentMethodIsRealTimeReconcilable = 32,
        FailEditDeletedExpense = 33,
        ReportWithNotConfimedCardTransactions = 34,
        FailCheckDeletedAnalyticalAxisValue = 35,
        ElectronicSignatureIsRequired = 36,
        CanNotRecoverReportActionIsInProgress = 37,
        FailBankMovementAlreadyConciliated = 38,
        FailCheckRequiredFieldsBankMovement = 39,
        /// <summary>
        /// Values run contiguously from 0.
        /// </summary>
        FailBankMovementNotFound = 40,
        /// <summary>
        /// Codes from 41 on follow in name order.
        /// </summary>
        AmountAndCurrencyCantBeChanged = 41,
        ConciliatedExpenseCantHaveChangeSignal = 42,
        ConciliatedExpenseHasMissingDataSignal = 43,
        DateCantBeChanged = 44,
        ErrorCustom = 45,
        GaldetecCardHasNotConfirmedReceipts = 46,
        GenericError = 47,
        /// <summary>
        /// None is 48, not 0, so a default or unset ErrorResponse reads as FailGetCurrentUser
        /// rather than None, and a check for None must compare with 48.
        /// </summary>
        None = 48,
        /// <summary>
        /// Takes 14 from FailQuiteExpenseFromReport instead of the 49 its place would give.
        /// ReportExpensesOutsidePeriod likewise shares 7 with ExpenseOutReportPeriod, which leaves
        /// 52 unused.
        /// </summary>
        QuiteExpensesNotEnabled = FailQuiteExpenseFromReport,
        RecoverReportNotEnabled = 50,
        ReportCecoPeriodMisMatch = 51,
        ReportExpensesOutsidePeriod = ExpenseOutReportPeriod
    }
}
