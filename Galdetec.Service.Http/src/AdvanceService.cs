/*
 * Fetches advance records from the remote API and sends new or changed advances back, converting
 * between app models and API models with AutoMapper. Each call builds a relative URL, goes through
 * the inherited GetAsync, PostAsync or PutAsync, and maps the reply into a caller-chosen type T.
 * Post and put wrap the mapped reply in ApiResult<T>, so callers read the success flag, exception
 * and data from one object.
 */
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.DTO;
using Galdetec.Service.Http.Interfaces;
using Galdetec.Service.Http.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Galdetec.Service.Http
{
    public class AdvanceService : BaseService, IAdvanceService
    {
        private readonly IMapper _mapper;

        public AdvanceService(string baseUrl, string[] publicKeys, string rawData, string passPhrase, ISecureManager secureManager, IDeviceInfoProvider deviceInfoProvider, IIdentityServerService identityServerService, ITokenExpirationHandler tokenExpirationHandler, IMapper mapper)
            : base(baseUrl, publicKeys, rawData, passPhrase, secureManager, deviceInfoProvider, identityServerService, tokenExpirationHandler)
        {
            _mapper = mapper;
        }

        public async Task<T> GetAdvances<T>(DateTime timeStamp, bool isFirstSync)
        {
            // The round-trip "O" format keeps the fractional seconds and time zone information of
            // timeStamp. The bool renders as "True" or "False", so a first sync sends
            // isFirstSync=True.
            var url = $"Api/Advance?updatedAt={timeStamp.ToString("O")}&isFirstSync={isFirstSync}";

            var advances = await GetAsync<IEnumerable<AdvanceApiModel>>(url);

            // A null reply becomes an empty sequence, so the mapper gets an empty collection
            // rather than null, and callers receive an empty T when no advances come back.
            var result = _mapper.Map<IEnumerable<AdvanceApiModel>, T>(advances ?? Enumerable.Empty<AdvanceApiModel>());

            return result;
        }

        public async Task<T> GetAdvanceById<T>(int advanceId)
        {
            var url = $"Api/Advance/AdvanceById?advanceId={advanceId}";

            var advance = await GetAsync<AdvanceApiModel>(url);

            var result = _mapper.Map<AdvanceApiModel, T>(advance);
            return result;
        }

        public async Task<ApiResult<T>> PostAdvance<T>(Advance advance)
        {
            var url = "Api/Advance";

            // Post and put send the same outgoing shape: the Advance is mapped to AdvanceToApi and
            // serialized with Newtonsoft.Json into the request body.
            var advanceForApi = _mapper.Map<Advance, AdvanceToApi>(advance);

            var serializeData = JsonConvert.SerializeObject(advanceForApi);

            // PostAdvanceResponse is the reply type for both post and put, and its Data is what
            // gets mapped into T.
            var apiPostResponse = await PostAsync<PostAdvanceResponse>(url, serializeData);

            // PostAsync reports a forced logout as a failed result.
            var apiResultData = new ApiResult<T>()
            {
                Succeeded = apiPostResponse.Succeeded,
                Exception = apiPostResponse.Exception,
                StatusCode = apiPostResponse.StatusCode,
                Data = _mapper.Map<PostAdvanceResponse, T>(apiPostResponse.Data)
            };
            return apiResultData;
        }

        public async Task<ApiResult<T>> PutAdvance<T>(Advance advance)
        {
            var url = "Api/Advance";

            var serializeData = JsonConvert.SerializeObject(_mapper.Map<Advance, AdvanceToApi>(advance));

            var apiPostResponse = await PutAsync<PostAdvanceResponse>(url, serializeData);

            var apiResultData = new ApiResult<T>()
            {
                Succeeded = apiPostResponse.Succeeded,
                Exception = apiPostResponse.Exception,
                Data = _mapper.Map<PostAdvanceResponse, T>(apiPostResponse.Data)
            };
            return apiResultData;
        }
    }
}
