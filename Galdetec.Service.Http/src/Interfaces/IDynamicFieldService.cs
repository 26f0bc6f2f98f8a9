/*
 * Contract for dynamic field lookups, each generic over a caller-chosen T. The timestamp-based
 * reads cover expense, report and advance fields and their items, and the review variants take a
 * user id instead of a timestamp. Two members fetch a single T, one for filtering and one for
 * nested-node navigation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galdetec.Service.Http.Interfaces
{
    public interface IDynamicFieldService
    {
        Task<IEnumerable<T>> GetExpenseDynamicFields<T>(DateTime timestamp, string code);
        Task<IEnumerable<T>> GetReportDynamicFields<T>(DateTime timestamp, string code);
        Task<IEnumerable<T>> GetAdvanceDynamicFields<T>(DateTime timestamp, string code);
        Task<IEnumerable<T>> GetDynamicFieldItems<T>(DateTime timestamp, string code);
        /// <summary>
        /// Omitted arguments become a reviewed user id of zero and no nested node. These defaults
        /// are compiled into each call site, so changing them needs callers rebuilt.
        /// </summary>
        Task<T> GetFilteredDynamicFieldItems<T>(int dynamicFieldId, string filter, int reviewedUserId = 0, int? nestedFieldNodeId = null);

        Task<IEnumerable<T>> GetDynamicFieldsToReview<T>(int userId, string code);
        Task<IEnumerable<T>> GetDynamicFieldItemsToReview<T>(int userId, string code);
        Task<T> GetNextNodeInfoFromApi<T>(int selectedValueId, int nestedCustomFieldId, int currentNodeId);
    }
}
