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
        WithExpenseOutOfPeriod = 12
    }
}
