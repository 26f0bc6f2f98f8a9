/*
 * Wraps profile, report, theme, delegation and support endpoints of a remote API. Each method
 * builds a relative URL with query-string parameters and calls a GET, PUT or POST helper inherited
 * from BaseService. Read methods hand the deserialized API model to AutoMapper to produce the
 * caller's requested type T, and most of them substitute an empty model, sequence or string when
 * the helper returns null. The three PUT methods send an empty body, carry their value in the
 * query string and return only the Succeeded flag, while the two POST methods return the whole
 * ApiResult.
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
    public class ProfileService : BaseService, IProfileService
    {
        /// <summary>
        /// Shared by every read method to turn API models into the caller's T, so a mapping from
        /// each API model type to each requested T must be configured.
        /// </summary>
        private readonly IMapper _mapper;

        public ProfileService(
            string baseUrl,
            string[] publicKeys,
            string rawData,
            string passPhrase,
            ISecureManager secureManager,
            IDeviceInfoProvider deviceInfoProvider,
            IIdentityServerService identityServerService,
            ITokenExpirationHandler tokenExpirationHandler,
            IMapper mapper) : base(baseUrl, publicKeys, rawData, passPhrase, secureManager, deviceInfoProvider, identityServerService, tokenExpirationHandler)
        {
            _mapper = mapper;
        }

        public async Task<T> GetRecoverReportOptions<T>()
        {
            var url = "Api/Report/RecoverReportConfig";
            var result = await GetAsync<RecoverReportOptionsApiModel>(url);

            // A null result becomes a default-constructed model, so the mapper always gets a
            // non-null source and the caller gets a mapped default instead of null.
            var data = result ?? new RecoverReportOptionsApiModel();

            return _mapper.Map<RecoverReportOptionsApiModel, T>(data);
        }

        public async Task<T> GetTheme<T>(DateTime timestamp)
        {
            // The "O" round-trip format keeps fractional seconds and the DateTime kind or offset,
            // so the server sees the exact timestamp the client holds.
            var url = string.Format("Api/Profile/Theme?UpdatedAt={0}", timestamp.ToString("O"));
            var result = await GetAsync<ThemeApiModel>(url);

            var data = result ?? new ThemeApiModel();

            return _mapper.Map<ThemeApiModel, T>(data);
        }

        public async Task<bool> PutCurrencyId(int currencyId)
        {
            const string baseApiAddress = "Api/Profile";

            // For example, currencyId 5 gives "Api/Profile?currencyId=5"; the PUT carries no body,
            // only this query string.
            var apiAddress = $"{baseApiAddress}?currencyId={currencyId}";

            var result = await PutAsync(apiAddress, "");

            return result.Succeeded;
        }

        public async Task<bool> PutDefaultPaymentMethod(int defaultPaymentMethod)
        {
            const string baseApiAddress = "Api/Profile/DefaultPaymentMethod";

            var apiAddress = $"{baseApiAddress}?defaultPaymentMethod={defaultPaymentMethod}";

            var result = await PutAsync(apiAddress, "");

            return result.Succeeded;
        }

        public async Task<bool> PutEULAAccepted(bool eulaaAccepted)
        {
            const string baseApiAddress = "Api/Profile/EULAAccepted";

            // A bool interpolates through bool.ToString, so the query value is "True" or "False".
            var apiAddress = $"{baseApiAddress}?EULAAccepted={eulaaAccepted}";

            var result = await PutAsync(apiAddress, "");

            return result.Succeeded;
        }

        public async Task<T> GetProfile<T>(DateTime timestamp, string appVersion, string language)
        {
            var url = string.Format("Api/Profile?UpdatedAt={0}&appVersion={1}&language={2}", timestamp.ToString("O"), appVersion, language);
            var result = await GetAsync<ProfileApiModel>(url);

            return _mapper.Map<ProfileApiModel, T>(result);
        }

        public async Task<IEnumerable<T>> GetImpersonationAccounts<T>(DateTime timestamp)
        {
            const string baseApiAddress = "Api/Profile/ImpersonatedUser";

            var result = await GetAsync<IEnumerable<ImpersonatedUserApiModel>>(baseApiAddress);

            // Select is lazy, so each ImpersonatedUserApiModel is mapped only when the caller
            // enumerates the sequence, and mapped again on each new enumeration.
            return result == null
                ? Enumerable.Empty<T>()
                : result.Select(Map<T>);
        }

        public async Task<T> GetUsersToDelegate<T>(int userId)
        {
            var url = $"Api/Profile/UsersToDelegate?userId={userId}";
            var result = await GetAsync<IEnumerable<UserToDelegateApiModel>>(url);

            // A null result becomes an empty sequence, so T is mapped from an empty collection
            // rather than from null.
            var data = result ?? Enumerable.Empty<UserToDelegateApiModel>();

            return _mapper.Map<IEnumerable<UserToDelegateApiModel>, T>(data);
        }

        public async Task<ApiResult<JsonReponseApiModel>> ZendeskTicket(string email, string subject, string comments)
        {
            // Each user-supplied value goes through Uri.EscapeDataString, so spaces, ampersands or
            // equals signs in the comments cannot break or add query parameters.
            var url = $"Api/User/ZendeskTicket?email={Uri.EscapeDataString(email)}&subject={Uri.EscapeDataString(subject)}&comments={Uri.EscapeDataString(comments)}&source=V4";

            var result = await PostAsync<JsonReponseApiModel>(url, "", "application/x-www-form-urlencoded");

            return result;
        }

        public async Task<ApiResult<JsonReponseApiModel>> FeedBack(string email, string subject, string comments)
        {
            var url = $"Api/User/Feedback?email={Uri.EscapeDataString(email)}&subject={Uri.EscapeDataString(subject)}&comments={Uri.EscapeDataString(comments)}&feedback=badFeedback";

            var result = await PostAsync<JsonReponseApiModel>(url, "application/x-www-form-urlencoded");

            return result;
        }

        public async Task<T> GetCustomCompanyInternalInformation<T>(string cultureInfoCode)
        {
            var url = $"Api/Profile/CustomCompanyInternalInformation?cultureInfoCode={cultureInfoCode}";
            var result = await GetAsync<string>(url);

            // A null result becomes an empty string before mapping, so T is never mapped from
            // null.
            result = result ?? "";

            return _mapper.Map<string, T>(result);
        }

        /// <summary>
        /// Method-group target for the Select in GetImpersonationAccounts, mapping one item at a
        /// time.
        /// </summary>
        private T Map<T>(ImpersonatedUserApiModel model)
        {
            return _mapper.Map<ImpersonatedUserApiModel, T>(model);
        }
    }
}
