/*
 * Contract for report calls. Reads are generic over T, most writes wrap T in ApiResult, reject and
 * undo return a non-generic ApiResult, and deletes return a bool. Approve, reject and recover all
 * take the same PutSendReport request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.DTO;

namespace Galdetec.Service.Http.Interfaces
{
    public interface IReportService
    {
        Task<T> GetReports<T>(DateTime timestamp, bool isFirstSync, string language = "");
        Task<T> GetReportToReview<T>(int reportId, string language);
        /// <summary>
        /// Unlike GetReportToReview, this takes a ReportsToReviewInApp DTO and wraps its result in
        /// ApiResult.
        /// </summary>
        Task<ApiResult<T>> GetReportsToReview<T>(ReportsToReviewInApp reportsToReviewInApp);
        Task<T> GetApprovedReports<T>(DateTime timestamp, int pageNum, string language = "");
        Task<T> GetApprovedReportById<T>(int externalId);
        Task<T> GetCostumerReportName<T>();
        Task<ApiResult<T>> PostReport<T>(Report report);
        Task<ApiResult<T>> PutReport<T>(Report report);
        /// <summary>
        /// Adding and removing expenses both take the whole Report DTO, not a separate list of
        /// expenses.
        /// </summary>
        Task<ApiResult<T>> PutAddExpenses<T>(Report report);
        Task<ApiResult<T>> PutRemoveExpenses<T>(Report report);
        Task<bool> DeleteReport(int id);
        /// <summary>
        /// Bulk delete takes data-layer Report entities, fully qualified because Report alone means
        /// the DTO here.
        /// </summary>
        Task<bool> DeleteReports(IEnumerable<Galdetec.App.Data.Entities.Report> reports);
        Task<ApiResult<T>> PutRequestApproveReport<T>(PutSendReport request);
        Task<ApiResult> PutRejectReport(PutSendReport request);
        Task<ApiResult<T>> PutRecoverReport<T>(PutSendReport request);
        Task<ApiResult> UndoReportChanges(int reportId);
        Task<ApiResult<T>> IsCurrentExpensesRequiringDigitalSignature<T>(int reportId);

    }
}
