/*
 * Kinds of notification area entry, numbered 0 through 17 without gaps.
 */
namespace Galdetec.App.Enum
{
    public enum NotificationAreaType
    {
        ExpenseAlert = 0,
        ReportAlert = 1,
        NeedReceipt = 2,
        Concilied = 3,
        Pending = 4,
        Validating = 5,
        /// <summary>
        /// Add-or-upload sync failures have separate values for reports (6) and expenses (15).
        /// </summary>
        SyncReportAddOrUploadFailed = 6,
        IncompleteOCR = 7,
        IncompleteDigitalExpense = 8,
        NeedMetadata = 9,
        RejectedExpense = 10,
        RejectedExpenseInfo = 11,
        PendingConciliate = 12,
        FailCreateReportPeriods = 13,
        ExpenseOutReportPeriod = 14,
        SyncExpenseAddOrUploadFailed = 15,
        PendingSynchronization = 16,
        TransactionCanceled = 17
    }
}
