/*
 * Declares reading a dynamic field value for an entity keyed by either a string or a nullable int
 * identifier, reading values for several field ids under one external id, and saving report
 * values.
 */
using System.Collections.Generic;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IDynamicFieldValueManager
    {
        DynamicFieldValue GetDynamicFieldValue(int dynamicFieldId, string entityIdentifier);
        DynamicFieldValue GetDynamicFieldValue(int dynamicFieldId, int? entityIdentifier);
        IEnumerable<DynamicFieldValue> GetDynamicFieldValues(string externalId, IEnumerable<int> dynamicFieldsIds);
        void SaveReportDynamicFieldValues(IEnumerable<DynamicFieldValue> dynamicFieldValues, int reportIdentifier);
    }
}
