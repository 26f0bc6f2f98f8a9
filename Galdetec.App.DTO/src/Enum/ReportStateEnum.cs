/*
 * Declares report state codes as fixed integers; later members either take new numbers or alias an
 * earlier state's number, so several names can stand for one value.
 */
namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// Numbers are exchanged with the server; keep each fixed.
    /// </summary>
    public enum ReportStateEnum
    {
        None = 0,
        Draft = 1,
        Review = 2,
        Rejected = 3,
        Approved = 4,
        Reviewing = 5,
        Recovering = 6,
        RecoveredFromPending = 7,
        RecoveredFromApproved = 8,
        RecoveredViewedByReviewer = 9,
        /// <summary>
        /// Values 10 to 12 are later additions placed after the recovery states.
        /// </summary>
        FailCreateReportPeriods = 10,
        FailUpdateReportPeriods = 11,
        WithExpenseOutOfPeriod = 12,
        /// <summary>
        /// Members from 13 on follow in name order.
        /// </summary>
        Accepted = 13,
        /// <summary>
        /// An alias takes an earlier member's number, so its own slot (14 here) stays unused;
        /// Enum.ToString on 10 may return either name.
        /// </summary>
        AddedModified = FailCreateReportPeriods,
        /// <summary>
        /// AGREED (15) and Agreed (16) are separate values, told apart only by case when parsed.
        /// </summary>
        AGREED = 15,
        Agreed = 16,
        ApprovedPendingProcess = 17,
        ArcheivedByRecovered = 18,
        Archived = 19,
        ArchivedByMoveReport = 20,
        ArchivedByOverlaped = 21,
        AuthorizationPending = 22,
        /// <summary>
        /// Borrador, Enabled, Open and Uploaded all equal Draft (1), so a comparison with any of
        /// them matches a draft.
        /// </summary>
        Borrador = Draft,
        Closed = WithExpenseOutOfPeriod,
        Creating = 25,
        Editing = 26,
        Enabled = Draft,
        Exported = 28,
        InProgress = 29,
        InvalidCECOPeriodo = 30,
        InvalidCECOPerioduPdating = 31,
        InvalidPeriodDatesUpdating = 32,
        Local = 33,
        MarkedAsDeleted = 34,
        Modified = FailUpdateReportPeriods,
        NotFinished = 36,
        NotReady = 37,
        NOTRECOVERED = 38,
        NotSubmitted = 39,
        Open = Draft,
        Pending = Review,
        PendingRecoveryApproval = 42,
        /// <summary>
        /// RECOVERED is its own value, 43, while Recovered below equals RecoveredFromPending (7).
        /// </summary>
        RECOVERED = 43,
        Recovered = RecoveredFromPending,
        RecoveredAndOpen = RecoveredFromApproved,
        RecoveredOnErp = 46,
        RecoverFinished = 47,
        RecoverMarked = 48,
        Refused = 49,
        RejectedButRecoveredFromReport = 50,
        RejectedButRecoveredOnErp = 51,
        Reopened = 52,
        Returned = 53,
        Review_Updated = 54,
        ReviewingFailed = 55,
        ReviewingSent = 56,
        Sended = 57,
        Synchronized = 58,
        Unfinished = 59,
        Updating = 60,
        Uploaded = Draft,
        Validated = 62,
        WaitingApprove = 63,
        WaitingExport = 64,
        WaitingExport_Synchronized = 65
    }
}
