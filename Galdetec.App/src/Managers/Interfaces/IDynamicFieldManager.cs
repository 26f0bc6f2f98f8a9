/*
 * Declares dynamic field definitions for expenses, reports and advances, with separate add and
 * update methods per entity kind that each take a profile id. Nested custom fields are navigated
 * by reading the root configuration and then calling GetNextNodeInfoFromApi, the only asynchronous
 * member, to get the next node from a selected value and the current node.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IDynamicFieldManager
    {
        IEnumerable<DynamicFieldCategory> GetDynamicFieldsByCategory(int profileId, int categoryId);
        IEnumerable<DynamicField> GetExpenseDynamicFieldsByDynamicFieldId(int profileId, int userId, IEnumerable<int> dynamicFieldIds);
        IEnumerable<DynamicField> GetReportDynamicFields(int profileId, int userId);
        IEnumerable<DynamicField> GetAdvanceDynamicFields(int profileId);
        /// <summary>
        /// The predicate runs against the data entity type, while the results are DTOs.
        /// </summary>
        IEnumerable<DynamicField> GetAdvanceDynamicFieldsBy(System.Func<Data.Entities.DynamicField, bool> specification);
        DynamicField GetDynamicField(int profileId, int id);
        NestedCustomFieldRootConfiguration GetNestedRootElementConfig(int profileId, int nestedCustomFieldId);
        Task<NestedCustomFieldNextChild> GetNextNodeInfoFromApi(int selectedValueId, int nestedCustomFieldId, int currentNodeId);
        void AddExpenseDynamicField(ExpenseDynamicField expenseDynamicField, int profileId);
        void AddReportDynamicField(ReportDynamicField reportDynamicField, int profileId);
        void AddAdvanceDynamicField(AdvanceDynamicField advanceDynamicField, int profileId);
        void UpdateExpenseDynamicField(ExpenseDynamicField expenseDynamicField, int profileId);
        void UpdateReportDynamicField(ReportDynamicField reportDynamicField, int profileId);
        void UpdateAdvanceDynamicField(AdvanceDynamicField advanceDynamicField, int profileId);

        /// <summary>
        /// Deletion takes a userId rather than a field id.
        /// </summary>
        void DeleteDynamicField(int userId);
    }
}
