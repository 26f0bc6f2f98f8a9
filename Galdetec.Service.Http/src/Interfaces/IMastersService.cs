/*
 * Contract for master-data reads, each generic over a caller-chosen T. Most take a timestamp, the
 * ToReview variants take a user id instead, and some also take a code or language string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.DTO;

namespace Galdetec.Service.Http.Interfaces
{
    public interface IMastersService
    {
        Task<T> GetLanguages<T>();
        Task<T> GetRoutes<T>(DateTime timestamp);
        Task<T> GetMileageGroups<T>(DateTime timestamp);
        Task<T> GetCurrencies<T>(DateTime timestamp);
        Task<T> GetCategories<T>(DateTime timestamp, string code);
        Task<T> GetCategoriesToReview<T>(int userId, string code);
        Task<T> GetPaymentTypes<T>(DateTime timestamp, string code);
        Task<T> GetPaymentTypesToReview<T>(int userId, string code);
        /// <summary>
        /// The only read here that also takes a CurrentWorkflows DTO alongside the timestamp.
        /// </summary>
        Task<T> GetWorkflows<T>(DateTime timestamp, CurrentWorkflows currentWorkflows);
        Task<T> GetFilteredWorkflows<T>(string filter);
        Task<T> GetReportRule<T>(DateTime timestamp);
        Task<T> GetProject<T>(DateTime timestamp);
        Task<T> GetProjectToReview<T>(int userId);
        /// <summary>
        /// Parameter order is code then timestamp, the reverse of GetCategories and
        /// GetPaymentTypes.
        /// </summary>
        Task<T> GetResource<T>(string code, DateTime timestamp);
        /// <summary>
        /// Returns an IEnumerable of T, unlike the other reads here, which return T itself.
        /// </summary>
        Task<IEnumerable<T>> GePerDiemPolicy<T>(string language, DateTime timestamp);
        Task<T> GetPerDiemPolicyToReview<T>(int userId, string language);
    }
}
