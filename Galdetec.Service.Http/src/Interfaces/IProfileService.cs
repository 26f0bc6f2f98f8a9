/*
 * Contract for profile reads and updates. The support messages return ApiResult of
 * JsonReponseApiModel, the put calls report success as a bool, and the other reads are generic
 * over T.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;
using Galdetec.Service.Http.Models;

namespace Galdetec.Service.Http.Interfaces
{
    public interface IProfileService
    {
        /// <summary>
        /// Takes the same email, subject and comments as FeedBack; only the member called differs.
        /// </summary>
        Task<ApiResult<JsonReponseApiModel>> ZendeskTicket(string email, string subject, string comments);
        Task<ApiResult<JsonReponseApiModel>> FeedBack(string email, string subject, string comments);
        Task<T> GetProfile<T>(DateTime timestamp, string appVersion, string language);
        Task<T> GetTheme<T>(DateTime timestamp);
        Task<bool> PutCurrencyId(int currencyId);
        Task<bool> PutDefaultPaymentMethod(int defaultPaymentMethod);
        Task<bool> PutEULAAccepted(bool eulaaAccepted);
        Task<IEnumerable<T>> GetImpersonationAccounts<T>(DateTime timestamp);
        Task<T> GetRecoverReportOptions<T>();
        Task<T> GetUsersToDelegate<T>(int userId);
        /// <summary>
        /// Takes a culture info code string rather than the language string used by GetProfile.
        /// </summary>
        Task<T> GetCustomCompanyInternalInformation<T>(string cultureInfoCode);
    }
}
