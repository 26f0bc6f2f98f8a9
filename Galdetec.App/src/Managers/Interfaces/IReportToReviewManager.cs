using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    /// <summary>
    /// Reports awaiting the active user's review, kept locally and fetched from the server in
    /// newer and older batches.
    /// </summary>
    public interface IReportToReviewManager
    {
        event Action<bool?> EndGettingReportsToReview;
        /// <summary>
        /// The second value tells whether older reports may remain.
        /// </summary>
        event Action<bool?, bool?> EndGettingOlderReportsToReview;
        event Action<bool?> EndGettingNewerReportsToReview;
        event Action RefreshReportToReview;

        IEnumerable<ReportToReview> GetReportToReview();
        Task<bool> SaveReportsToReview(IEnumerable<ReportToReview> reportsToReview);
        /// <summary>
        /// With no arguments it loads older reports on the user's request.
        /// </summary>
        Task CheckReportsToReview(ReportsToReviewModeEnum mode = ReportsToReviewModeEnum.OlderUpdatedAt, bool onDemand = true);
        bool GettingReportsToReview();
        ReportToReview GetReportToReviewByExternalId(int externalId);
        void DeleteReportsToReviewByUserId();
        BaseReport ShowClockReport(int reportIdentifier);
        void NotifyRefreshReportToReview();
    }
}
