/*
 * Declares access to dynamic field items: listing by field and user, filtered lookups, selection
 * by field type, ordering, adding and deleting.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IDynamicFieldItemManager
    {
        IEnumerable<DynamicFieldItem> GetFieldItems(int profileId, int dynamicFieldId, int userId);
        /// <summary>
        /// Generic over a result type T chosen by the caller. When omitted, reviewedUserId defaults
        /// to 0 and nestedFieldNodeId defaults to null.
        /// </summary>
        Task<T> GetFilteredDynamicFieldItems<T>(int dynamicFieldId, string filter, int reviewedUserId = 0, int? nestedFieldNodeId = null);
        IEnumerable<DynamicFieldItem> GetDynamicFieldItemsByDynamicFieldType(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, bool showRealTimePaymentTypeInTips, bool loadRootNestedFieldItems);
        IEnumerable<DynamicFieldItem> OrderDynamicFieldsItems(IEnumerable<DynamicFieldItem> dtoFieldItem);

        void AddDynamicFieldItem(DynamicFieldItem dtoFieldItem);

        /// <summary>
        /// Deletion takes a userId, not an item id.
        /// </summary>
        void DeleteDynamicFieldItem(int userId);
    }
}
