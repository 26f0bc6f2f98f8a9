/*
 * Fetches dynamic field definitions, their selectable items, review lists and nested-field
 * navigation from an HTTP API, and maps each result into a type chosen by the caller through
 * AutoMapper. Each public method builds a relative query string, calls the inherited GetAsync to
 * deserialize the response into an API model, and then maps that model. Every list method returns
 * an empty sequence when GetAsync yields null. The list methods map lazily through Select. The
 * expense, report and advance lookups share one private helper, which they call with their own
 * model type and entity kind. The only state kept here is the mapper set at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;
using Galdetec.App.DTO.Enum;
using Galdetec.Service.Http.Interfaces;
using Galdetec.Service.Http.Models;

namespace Galdetec.Service.Http
{
    public class DynamicFieldService : BaseService, IDynamicFieldService
    {
        /// <summary>
        /// The configuration must hold a map from each API model used below to every T that callers
        /// request. For the list methods, a missing map fails only when the returned sequence is
        /// enumerated, not when the await completes.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Every argument except the mapper goes straight to BaseService.
        /// </summary>
        public DynamicFieldService(
            string baseUrl,
            string[] publicKeys,
            string rawData,
            string passPhrase,
            ISecureManager secureManager,
            IDeviceInfoProvider deviceInfoProvider,
            IIdentityServerService identityServerService,
            ITokenExpirationHandler tokenExpirationHandler,
            IMapper mapper)
            : base(baseUrl, publicKeys, rawData, passPhrase, secureManager, deviceInfoProvider, identityServerService, tokenExpirationHandler)
        {
            _mapper = mapper;
        }

        public async Task<IEnumerable<T>> GetExpenseDynamicFields<T>(DateTime timestamp, string code)
        {
            // The entity kind picks the query value, and the generic argument picks the model that
            // the JSON is read into. The two must match.
            var expenseDynamicFields = await GetDynamicFields<ExpenseDynamicFieldApiModel>(timestamp, code, EntityTypeCustomField.Expense);
            return expenseDynamicFields == null ? Enumerable.Empty<T>() : expenseDynamicFields.Select(d => _mapper.Map<ExpenseDynamicFieldApiModel, T>(d));
        }

        public async Task<IEnumerable<T>> GetReportDynamicFields<T>(DateTime timestamp, string code)
        {
            var expenseDynamicFields = await GetDynamicFields<ReportDynamicFieldApiModel>(timestamp, code, EntityTypeCustomField.Report);
            return expenseDynamicFields == null ? Enumerable.Empty<T>() : expenseDynamicFields.Select(d => _mapper.Map<ReportDynamicFieldApiModel, T>(d));
        }

        public async Task<IEnumerable<T>> GetAdvanceDynamicFields<T>(DateTime timestamp, string code)
        {
            var advanceDynamicFields = await GetDynamicFields<AdvanceDynamicFieldApiModel>(timestamp, code, EntityTypeCustomField.Advance);
            return advanceDynamicFields == null ? Enumerable.Empty<T>() : advanceDynamicFields.Select(d => _mapper.Map<AdvanceDynamicFieldApiModel, T>(d));
        }

        private async Task<IEnumerable<T>> GetDynamicFields<T>(DateTime timestamp, string code, EntityTypeCustomField entityTypeCustomField)
        {
            // The timestamp is sent as a URL-encoded round-trip "O" value; the code is not
            // URL-encoded, so a code containing '&' or '=' changes the query.
            var urlResource = $"Api/Masters/DynamicField?UpdatedAt={Uri.EscapeDataString(timestamp.ToString("O"))}&TypeEntityCustomField={(int)entityTypeCustomField}&code={code}";

            // The enum is sent as its integer value, not as its name.
            return await GetAsync<IEnumerable<T>>(urlResource);
        }

        public async Task<IEnumerable<T>> GetDynamicFieldItems<T>(DateTime timestamp, string code)
        {
            // The timestamp here goes into the query as its plain "O" text.
            var urlResource = $"Api/Masters/DynamicFieldItem?UpdatedAt={timestamp.ToString("O")}&code={code}";
            var dynamicFieldItems = await GetAsync<IEnumerable<DynamicFieldItemApiModel>>(urlResource);
            return dynamicFieldItems == null ? Enumerable.Empty<T>() : dynamicFieldItems.Select(d => _mapper.Map<DynamicFieldItemApiModel, T>(d));
        }

        public async Task<T> GetFilteredDynamicFieldItems<T>(int dynamicFieldId, string filter, int reviewedUserId = 0, int? nestedFieldNodeId = null)
        {
            // A null nestedFieldNodeId interpolates as nothing. For example, id 5, filter "ab" and
            // the defaults give
            // "DynamicFieldId=5&Value=ab&ReviewedUserId=0&NestedCustomFieldNodeId=". The default
            // reviewedUserId is sent as "0".
            var urlResource = $"Api/v2/Masters/Item?DynamicFieldId={dynamicFieldId}&Value={filter}&" +
                              $"ReviewedUserId={reviewedUserId}&NestedCustomFieldNodeId={nestedFieldNodeId}" +
                              $"";
            var filteredDynamicFieldItems = await GetAsync<DynamicFieldItemSearchApiModel>(urlResource);
            // Unlike the list methods, there is no null check, so a null response goes straight to
            // the mapper.
            return _mapper.Map<DynamicFieldItemSearchApiModel, T>(filteredDynamicFieldItems);
        }

        public async Task<IEnumerable<T>> GetDynamicFieldsToReview<T>(int userId, string code)
        {
            var urlResource = $"Api/Masters/DynamicFieldsToReview?userId={userId}&code={code}";

            // Fields to review are read with the expense model, whatever entity they belong to.
            var expenseDynamicFields = await GetAsync<IEnumerable<ExpenseDynamicFieldApiModel>>(urlResource);

            return expenseDynamicFields == null ? Enumerable.Empty<T>() : expenseDynamicFields.Select(d => _mapper.Map<ExpenseDynamicFieldApiModel, T>(d));
        }

        public async Task<IEnumerable<T>> GetDynamicFieldItemsToReview<T>(int userId, string code)
        {
            var urlResource = $"Api/Masters/DynamicFieldItemsToReview?userId={userId}&code={code}";

            var dynamicFieldItems = await GetAsync<IEnumerable<DynamicFieldItemApiModel>>(urlResource);
            return dynamicFieldItems == null ? Enumerable.Empty<T>() : dynamicFieldItems.Select(d => _mapper.Map<DynamicFieldItemApiModel, T>(d));
        }

        public async Task<T> GetNextNodeInfoFromApi<T>(int selectedValueId, int nestedCustomFieldId, int currentNodeId)
        {
            // The current node is sent as ParentNodeId, so the server returns the child that
            // follows it for the selected value.
            var urlResource = $"Api/Masters/Nested/NextChildNode" +
                              $"?SelectedValueId={selectedValueId}" +
                              $"&NestedCustomFieldId={nestedCustomFieldId}" +
                              $"&ParentNodeId={currentNodeId}";
            var nestedCustomFieldNextChild = await GetAsync<NestedCustomFieldNextChildApiModel>(urlResource);
            // As with the filtered search, the response reaches the mapper without a null check.
            return _mapper.Map<NestedCustomFieldNextChildApiModel, T>(nestedCustomFieldNextChild);

        }
    }
}
