/*
 * Wraps the report endpoints of an HTTP API behind IReportService. Connection and authentication
 * settings go to BaseService, and this class keeps only an AutoMapper instance. Each method builds
 * a relative URL, serializes any request body with Newtonsoft.Json, and calls one of the inherited
 * GetAsync, PostAsync, PutAsync or DeleteAsync helpers. It then maps the API model it receives
 * into the caller's chosen type T. Write calls map domain objects such as Report or PutSendReport
 * to API models before sending, and most copy the helper's success flag and exception, sometimes
 * with the status code, into a new ApiResult<T>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.DTO;
using Galdetec.Service.Http.Interfaces;
using Galdetec.Service.Http.Models;
using Newtonsoft.Json;

namespace Galdetec.Service.Http
{
    public class ReportService : BaseService, IReportService
    {
        /// <summary>
        /// Used in both directions: domain objects to API models before sending, and API models to
        /// T after receiving. AutoMapper needs a configured map for every type pair used here, or
        /// the Map call fails at run time.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Every argument except the mapper is handed to BaseService unchanged.
        /// </summary>
        public ReportService(
            string baseUrl,
            string[] publicKeys,
            string rawData,
            string passPhrase,
            ISecureManager secureManager,
            IDeviceInfoProvider deviceInfoProvider,
            IIdentityServerService identityServerService,
            ITokenExpirationHandler tokenExpirationHandler,
            IMapper mapper)
            : base(
                baseUrl,
                publicKeys,
                rawData,
                passPhrase,
                secureManager,
                deviceInfoProvider,
                identityServerService,
                tokenExpirationHandler)
        {
            this._mapper = mapper;
        }

        public async Task<T> GetReports<T>(DateTime timestamp, bool isFirstSync, string language = "")
        {
            // The "O" format writes the timestamp in round-trip ISO 8601 form, keeping fractional
            // seconds and the offset or UTC marker. getApprovedReports comes from the literal
            // false, so this call always sends "False", since C# formats bools with a capital
            // letter. An empty language leaves "language=" with no value.
            var url =
                $"Api/v3/Report?updatedat={timestamp.ToString("O")}&isFirstSync={isFirstSync}&getApprovedReports={false}&language={language}";

            var reports = await GetAsync<IEnumerable<ReportApiModel>>(url);

            // A null result is replaced by an empty sequence, so the mapper builds T from zero
            // reports rather than from null.
            if (reports == null)
            {
                reports = Enumerable.Empty<ReportApiModel>();
            }

            return _mapper.Map<IEnumerable<ReportApiModel>, T>(reports);
        }

        public async Task<ApiResult<T>> GetReportsToReview<T>(ReportsToReviewInApp reportsToReviewInApp)
        {
            var url = $"Api/v6/Report/ToReview";

            // The whole request object becomes the JSON body of a POST, rather than query
            // parameters as in the GET methods.
            var json = JsonConvert.SerializeObject(reportsToReviewInApp);


            var reports=
                await PostAsync<IEnumerable<ReportToReviewApiModel>>(url, json);

            // The helper's success flag, exception and status code are copied as they are; only
            // Data passes through the mapper, from the API model sequence into T.
            return new ApiResult<T>
            {
                Succeeded = reports.Succeeded,
                Exception = reports.Exception,
                StatusCode = reports.StatusCode,
                Data = _mapper.Map<IEnumerable<ReportToReviewApiModel>, T>(reports.Data)
            };
        }

        public async Task<T> GetReportToReview<T>(int reportId, string LanguageCode = "")
        {
            // The query key is written as LanguageCode, matching the parameter name.
            var url = $"Api/v2/Report/ToReviewById?reportId={reportId}&LanguageCode={LanguageCode}";

            var report = await GetAsync<ReportToReviewApiModel>(url);

            return _mapper.Map<ReportToReviewApiModel, T>(report);
        }

        public async Task<T> GetApprovedReports<T>(DateTime timestamp, int pageNum = 1, string language = "")
        {
            // With default arguments the query ends in "&pageNum=1&language=", so paging starts at
            // one unless the caller passes another page.
            var url =
                $"Api/v4/Report/Approved?updatedat={timestamp.ToString("O")}&pageNum={pageNum}&language={language}";

            var reports = await GetAsync<IEnumerable<ReportApiModel>>(url);

            if (reports == null)
            {
                reports = Enumerable.Empty<ReportApiModel>();
            }

            return _mapper.Map<IEnumerable<ReportApiModel>, T>(reports);
        }

        public async Task<T> GetApprovedReportById<T>(int externalId)
        {
            // The external id goes into the path; for example, 42 gives "Api/Report/Approved/42".
            var url = $"Api/Report/Approved/{externalId}";

            var report = await GetAsync<ReportApiModel>(url);

            return _mapper.Map<ReportApiModel, T>(report);
        }

        public async Task<T> GetCostumerReportName<T>()
        {
            var url = "Api/Report/CostumerReportName";

            // The endpoint's result is read as a bare string and then mapped into T, so a
            // string-to-T map must be configured.
            var customerReportName = await GetAsync<string>(url);

            return _mapper.Map<string, T>(customerReportName);
        }

        public async Task<ApiResult<T>> IsCurrentExpensesRequiringDigitalSignature<T>(int reportId)
        {
            var url = "Api/Report/IsCurrentExpensesRequiringDigitalSignature";

            // The anonymous object serializes to {"ReportId":7} when reportId is 7.
            var json = JsonConvert.SerializeObject(new { ReportId = reportId });

            // The whole BaseApiResponseApiModel<bool> wrapper, not just its bool, is handed to the
            // mapper below.
            var result = await PostAsync<BaseApiResponseApiModel<bool>>(url, json);

            return new ApiResult<T>
            {
                Succeeded = result.Succeeded,
                Exception = result.Exception,
                StatusCode = result.StatusCode,
                Data = _mapper.Map<BaseApiResponseApiModel<bool>, T>(result.Data)
            };
        }

        public async Task<ApiResult<T>> PostReport<T>(Report report)
        {
            var url = $"Api/Report";

            // Mapping to ReportApiModel before serializing means the JSON follows the API model's
            // shape, not the domain Report's.
            var json = JsonConvert.SerializeObject(_mapper.Map<Report, ReportApiModel>(report));

            var result =
                await PostAsync<PostReportReponseApiModel>(url, json);

            return new ApiResult<T>
            {
                Succeeded = result.Succeeded,
                Exception = result.Exception,
                StatusCode = result.StatusCode,
                Data = _mapper.Map<PostReportReponseApiModel, T>(result.Data)
            };
        }

        public async Task<ApiResult<T>> PutReport<T>(Report report)
        {
            // URL and body are built exactly as in PostReport; only the verb changes to PUT.
            var url = $"Api/Report";

            var json = JsonConvert.SerializeObject(_mapper.Map<Report, ReportApiModel>(report));

            var result =
                await PutAsync<PostReportReponseApiModel>(url, json);

            // Only Succeeded, Exception and Data are set here, so StatusCode keeps the default
            // value ApiResult<T> gives it.
            return new ApiResult<T>
            {
                Succeeded = result.Succeeded,
                Exception = result.Exception,
                Data = _mapper.Map<PostReportReponseApiModel, T>(result.Data)
            };
        }

        public async Task<ApiResult<T>> PutAddExpenses<T>(Report report)
        {
            // The full report, mapped to ReportApiModel, is sent here; RemoveExpenses below sends
            // the same body shape to a different path.
            var url = "Api/Report/Expenses";

            var json = JsonConvert.SerializeObject(_mapper.Map<Report, ReportApiModel>(report));

            var result =
                await PutAsync<PostReportReponseApiModel>(url, json);

            return new ApiResult<T>
            {
                Succeeded = result.Succeeded,
                Exception = result.Exception,
                Data = _mapper.Map<PostReportReponseApiModel, T>(result.Data)
            };
        }

        public async Task<ApiResult<T>> PutRemoveExpenses<T>(Report report)
        {
            var url = "Api/Report/RemoveExpenses";

            var json = JsonConvert.SerializeObject(_mapper.Map<Report, ReportApiModel>(report));

            var result =
                await PutAsync<PostReportReponseApiModel>(url, json);

            return new ApiResult<T>
            {
                Succeeded = result.Succeeded,
                Exception = result.Exception,
                Data = _mapper.Map<PostReportReponseApiModel, T>(result.Data)
            };
        }

        public async Task<ApiResult<T>> PutRequestApproveReport<T>(PutSendReport request)
        {
            var url = $"Api/Report/Approve";

            // The same PutSendReport to PutSendReportApiModel mapping serves Approve, Reject and
            // Recover, which differ only in URL and in how the result is returned.
            var json = JsonConvert.SerializeObject(_mapper.Map<PutSendReport, PutSendReportApiModel>(request));

            var result =
                await PutAsync<BaseApiResponseApiModel>(url, json);

            return new ApiResult<T>
            {
                StatusCode = result.StatusCode,
                Succeeded = result.Succeeded,
                Exception = result.Exception,
                Data = _mapper.Map<BaseApiResponseApiModel, T>(result.Data)
            };
        }

        public async Task<ApiResult> PutRejectReport(PutSendReport reportRejected)
        {
            var url = $"Api/Report/Reject";

            var json = JsonConvert.SerializeObject(_mapper.Map<PutSendReport, PutSendReportApiModel>(reportRejected));

            // The untyped PutAsync overload's ApiResult is returned directly, with no mapping,
            // since no response data is read.
            return await PutAsync(url, json);
        }

        public async Task<ApiResult<T>> PutRecoverReport<T>(PutSendReport request)
        {
            var url = $"Api/Report/Recover";

            var json = JsonConvert.SerializeObject(_mapper.Map<PutSendReport, PutSendReportApiModel>(request));

            var result =
                await PutAsync<BaseApiResponseApiModel>(url, json);

            return new ApiResult<T>
            {
                StatusCode = result.StatusCode,
                Succeeded = result.Succeeded,
                Exception = result.Exception,
                Data = _mapper.Map<BaseApiResponseApiModel, T>(result.Data)
            };
        }

        public async Task<ApiResult> UndoReportChanges(int reportId)
        {
            var url = $"Api/Report/UndoChanges/{reportId}";

            // The report id travels in the path, and an empty string is passed as the body.
            return await PutAsync(url, "");
        }

        /// <summary>
        /// Returns whether the server accepted the delete.
        /// </summary>
        public async Task<bool> DeleteReport(int id)
        {
            var url = $"Api/Report";

            // For example, id 42 targets "Api/Report/42"; only the result's Succeeded flag reaches
            // the caller.
            return (await DeleteAsync($"{url}/{id.ToString()}")).Succeeded;
        }

        public async Task<bool> DeleteReports(IEnumerable<App.Data.Entities.Report> reports)
        {
            // Each entity is deleted by its ExternalId through DeleteReport, one request at a
            // time, with each awaited before the next begins.
            foreach(var report in reports)
            {
                await DeleteReport(report.ExternalId);
            };

            return true;

        }
    }
}
