/*
 * Fetches reference data such as languages, routes, currencies, categories, payment types,
 * workflows, projects, resources and per-diem policies from Api Masters endpoints, and converts
 * the returned API models into whatever type the caller asks for through AutoMapper. Each public
 * method builds a relative URI and calls a request helper inherited from BaseService. It then
 * replaces a null response with an empty value and maps the API model collection to the caller's
 * type. Most lookups send an UpdatedAt timestamp, while the ToReview variants select by user id
 * instead. The class keeps only the injected mapper as its own state, so its methods carry no
 * required call order.
 */
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;
using Galdetec.Service.Http.Interfaces;
using Galdetec.Service.Http.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Galdetec.Service.Http
{
    /// <summary>
    /// Every endpoint method follows the same fetch, null-guard and map sequence. T must be a
    /// destination type the mapper knows how to build from the matching API model collection, or
    /// AutoMapper throws at run time.
    /// </summary>
    public class MastersService: BaseService, IMastersService
    {
        private readonly IMapper _mapper;
        /// <summary>
        /// Only the mapper is kept here; every other argument goes straight to the BaseService
        /// constructor.
        /// </summary>
        public MastersService(string baseUrl, string[] publicKeys, string rawData, string passPhrase, ISecureManager secureManager, IDeviceInfoProvider deviceInfoProvider, IIdentityServerService identityServerService, ITokenExpirationHandler tokenExpirationHandler, IMapper mapper) : base(baseUrl, publicKeys, rawData, passPhrase, secureManager, deviceInfoProvider, identityServerService, tokenExpirationHandler)
        {
            _mapper = mapper;
        }

        public async Task<T> GetLanguages<T>()
        {
            string requestUri = "Api/Masters/Language";

            var result = await this.GetAsync<IEnumerable<LanguageApiModel>>(requestUri);

            // A null result is swapped for an empty sequence, so Map always receives a collection
            // rather than null.
            if(result == null)
            {
                result = Enumerable.Empty<LanguageApiModel>();
            }
            return _mapper.Map<IEnumerable<LanguageApiModel>, T>(result);
        }

        public async Task<T> GetRoutes<T>(DateTime timestamp)
        {
            // The "O" format writes the timestamp in round-trip ISO 8601 form, keeping fractional
            // seconds and, for Utc or Local kinds, the zone marker.
            string requestUri = $"Api/Masters/Route?UpdatedAt={timestamp.ToString("O")}";

            var result = await this.GetAsync<IEnumerable<RouteApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<RouteApiModel>();
            }
            return _mapper.Map<IEnumerable<RouteApiModel>, T>(result);
        }

        public async Task<T> GetMileageGroups<T>(DateTime timestamp)
        {
            string requestUri = $"Api/Masters/MileageGroup?UpdatedAt={timestamp.ToString("O")}";

            var result = await this.GetAsync<IEnumerable<MileageGroupApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<MileageGroupApiModel>();
            }
            return _mapper.Map<IEnumerable<MileageGroupApiModel>, T>(result);
        }

        public async Task<T> GetCurrencies<T>(DateTime timestamp)
        {
            string requestUri = $"Api/Masters/Currency?UpdatedAt={timestamp.ToString("O")}";

            var result = await this.GetAsync<IEnumerable<CurrencyApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<CurrencyApiModel>();
            }
            return _mapper.Map<IEnumerable<CurrencyApiModel>, T>(result);
        }

        public async Task<T> GetCategories<T>(DateTime timestamp, string code)
        {
            // Categories use the v3 route and are selected by code as well as by timestamp; the
            // code string goes into the query exactly as given.
            string requestUri = $"Api/v3/Masters/Category?UpdatedAt={timestamp.ToString("O")}&code={code}";

            var result = await this.GetAsync<IEnumerable<CategoryApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<CategoryApiModel>();
            }
            return _mapper.Map<IEnumerable<CategoryApiModel>, T>(result);
        }

        public async Task<T> GetCategoriesToReview<T>(int userId, string code)
        {
            // Review lookups select by user id and send no timestamp, so the full set for that
            // user and code is requested on every call.
            string requestUri = $"Api/v3/Masters/CategoryToReview?userId={userId}&code={code}";

            var result = await this.GetAsync<IEnumerable<CategoryApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<CategoryApiModel>();
            }
            return _mapper.Map<IEnumerable<CategoryApiModel>, T>(result);
        }

        public async Task<T> GetPaymentTypes<T>(DateTime timestamp, string code)
        {
            string requestUri = $"Api/v2/Masters/PaymentType?UpdatedAt={timestamp.ToString("O")}&code={code}";

            var result = await this.GetAsync<IEnumerable<PaymentTypeApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<PaymentTypeApiModel>();
            }
            return _mapper.Map<IEnumerable<PaymentTypeApiModel>, T>(result);
        }

        public async Task<T> GetPaymentTypesToReview<T>(int userId, string code)
        {

            // The updatedat value is DateTime.MinValue written through plain interpolation, which
            // uses the current culture's default format rather than the "O" format used by the
            // timestamped lookups.
            string requestUri = $"Api/v2/Masters/PaymentTypeToReview?userId={userId}&updatedat={DateTime.MinValue}&code={code}";

            var result = await this.GetAsync<IEnumerable<PaymentTypeApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<PaymentTypeApiModel>();
            }
            return _mapper.Map<IEnumerable<PaymentTypeApiModel>, T>(result);
        }

        /// <summary>
        /// Unlike the other lookups, this one posts a body: the caller's current workflows are
        /// serialized with Newtonsoft.Json and sent to the v3 workflow route together with the
        /// timestamp.
        /// </summary>
        public async Task<T> GetWorkflows<T>(DateTime timestamp, App.DTO.CurrentWorkflows currentWorkflows)
        {
              string requestUri = $"Api/v3/Masters/Workflow?UpdatedAt={timestamp.ToString("O")}";

                var content = Newtonsoft.Json.JsonConvert.SerializeObject(currentWorkflows);
                var response = await this.PostAsync<IEnumerable<WorkflowApiModel>>(requestUri, content);
                // PostAsync returns an ApiResult wrapper rather than a bare list, so a null
                // response becomes a new wrapper, and its Data property is what gets mapped.
                if (response == null)
                {
                    response = new App.Core.Infrastructure.ApiResult<IEnumerable<WorkflowApiModel>>();
                }
                return _mapper.Map<IEnumerable<WorkflowApiModel>, T>(response.Data);
        }

        public async Task<T> GetFilteredWorkflows<T>(string filter)
        {
            // Filtered workflows use a GET with a single filter string and no timestamp.
            string requestUri = $"Api/Masters/Workflow/Filtered?filter={filter}";

            var result = await this.GetAsync<IEnumerable<WorkflowApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<WorkflowApiModel>();
            }
            return _mapper.Map<IEnumerable<WorkflowApiModel>, T>(result);

        }


        public async Task<T> GetReportRule<T>(DateTime timestamp)
        {
            string requestUri = $"Api/Masters/ReportRule?UpdatedAt={timestamp.ToString("O")}";

            var result = await this.GetAsync<IEnumerable<ReportRuleApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<ReportRuleApiModel>();
            }
            return _mapper.Map<IEnumerable<ReportRuleApiModel>, T>(result);
        }

        public async Task<T> GetProject<T>(DateTime timestamp)
        {
            string requestUri = $"Api/Masters/Project?UpdatedAt={timestamp.ToString("O")}";

            var result = await this.GetAsync<IEnumerable<ProjectApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<ProjectApiModel>();
            }
            return _mapper.Map<IEnumerable<ProjectApiModel>, T>(result);
        }

        public async Task<T> GetProjectToReview<T>(int userId)
        {
            // Like the payment review lookup, this sends DateTime.MinValue in the default
            // interpolated format along with the user id.
            string requestUri = $"Api/Masters/ProjectsToReview?userId={userId}&updatedat={DateTime.MinValue}";

            var result = await this.GetAsync<IEnumerable<ProjectApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<ProjectApiModel>();
            }
            return _mapper.Map<IEnumerable<ProjectApiModel>, T>(result);
        }

        public async Task<T> GetResource<T>(string code, DateTime timestamp)
        {
            // This query puts code before the timestamp and spells the key as lowercase updatedat.
            string requestUri = $"Api/Masters/Resource?code={code}&updatedat={timestamp.ToString("O")}";

            var result = await this.GetAsync<IEnumerable<ResourceApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<ResourceApiModel>();
            }
            return _mapper.Map<IEnumerable<ResourceApiModel>, T>(result);
        }

        /// <summary>
        /// Returns IEnumerable of T built item by item, instead of mapping the whole collection to
        /// a single T as the other methods do.
        /// </summary>
        public async Task<IEnumerable<T>> GePerDiemPolicy<T>(string language, DateTime timestamp)
        {
            string requestUri = $"Api/Masters/v2/PerDiem?languageCode={language}&updatedAt={timestamp.ToString("O")}";

            var result = await this.GetAsync<IEnumerable<PerDiemPolicyApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<PerDiemPolicyApiModel>();
            }
            // Select is lazy, so each item is mapped by the private Map helper only when the
            // returned sequence is enumerated, and again on every later enumeration.
            return result.Select(this.Map<T>);
        }

        /// <summary>
        /// Sends the user id and language code with no timestamp, and maps the whole collection to
        /// T in one call.
        /// </summary>
        public async Task<T> GetPerDiemPolicyToReview<T>(int userId,string language)
        {
            string requestUri = $"Api/Masters/v2/PerDiemToReview?userId={userId}&languageCode={language}";

            var result = await this.GetAsync<IEnumerable<PerDiemPolicyApiModel>>(requestUri);

            if (result == null)
            {
                result = Enumerable.Empty<PerDiemPolicyApiModel>();
            }
            return _mapper.Map<IEnumerable<PerDiemPolicyApiModel>, T>(result);
        }

        /// <summary>
        /// Maps a single per-diem policy model; GePerDiemPolicy passes it to Select as a method
        /// group.
        /// </summary>
        private T Map<T>(PerDiemPolicyApiModel perDiemPolicyApiModel ) => _mapper.Map<PerDiemPolicyApiModel, T>(perDiemPolicyApiModel);

    }
}
