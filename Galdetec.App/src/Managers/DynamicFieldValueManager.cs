/*
 * Reads and writes the values entered for custom fields, keyed by field id and an external id
 * string naming the owning entity. The single-value lookups never return null: when nothing is
 * stored, they return a new unsaved value carrying only the field id. Saving report values
 * replaces every value stored under that report's id.
 */
using Galdetec.App.DTO;
using Galdetec.App.Data.Repositories.Interfaces;
using System.Collections.Generic;
using Galdetec.App.Managers.Interfaces;
using System.Linq;

namespace Galdetec.App.Managers
{
    public class DynamicFieldValueManager : IDynamicFieldValueManager
    {
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;

        public DynamicFieldValueManager(IDynamicFieldValueRepository dynamicFieldValueRepository)
        {
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
        }

        public DynamicFieldValue GetDynamicFieldValue(int dynamicFieldId, string entityIdentifier)
        {
            // Falls back to an empty value for the field when none is stored, so callers can fill
            // it in without a null check.
            DynamicFieldValue result = _dynamicFieldValueRepository.FirstOrDefault(dfv =>
                dfv.DynamicFieldId == dynamicFieldId && dfv.ExternalId == entityIdentifier);

            if (result == null)
            {
                result = new DynamicFieldValue
                {
                    DynamicFieldId = dynamicFieldId
                };
            }

            return result;
        }

        public DynamicFieldValue GetDynamicFieldValue(int dynamicFieldId, int? entityIdentifier)
        {
            // The int? identifier is compared as text, so 42 matches ExternalId "42"; a null
            // identifier becomes null and matches only values with a null ExternalId.
            DynamicFieldValue result = _dynamicFieldValueRepository.FirstOrDefault(dfv =>
                dfv.DynamicFieldId == dynamicFieldId 
                && dfv.ExternalId == entityIdentifier?.ToString());

            if (result == null)
            {
                result = new DynamicFieldValue
                {
                    DynamicFieldId = dynamicFieldId
                };
            }

            return result;
        }

        public IEnumerable<DynamicFieldValue> GetDynamicFieldValues(string externalId, IEnumerable<int> dynamicFieldsIds)
        {
            // Returns the values of one entity for the listed fields; an empty id list gives an
            // empty result.
            return _dynamicFieldValueRepository.Select(
                dfv => dfv.ExternalId == externalId && dynamicFieldsIds.Contains(dfv.DynamicFieldId));
        }

        /// <summary>
        /// Saves the report dynamic field values.
        /// </summary>
        /// <param name="dynamicFieldValues">Dynamic field values.</param>
        /// <param name="reportIdentifier">Report identifier.</param>
        public void SaveReportDynamicFieldValues(
            IEnumerable<DynamicFieldValue> dynamicFieldValues,
            int reportIdentifier
        )
        {
            // A null list leaves stored values alone. An empty list still deletes all of the
            // report's values and adds none.
            if(dynamicFieldValues != null)
            {
                // Deletes every value stored under this report id, regardless of field, so the
                // list must contain all the values the report should keep.
                _dynamicFieldValueRepository.DeleteByExternalId(reportIdentifier.ToString());
                foreach(var dynamicFieldValue in dynamicFieldValues)
                {
                    // Stamps the report id onto the caller's value objects before they are added,
                    // which changes those objects in place.
                    dynamicFieldValue.ExternalId = reportIdentifier.ToString();
                }
                _dynamicFieldValueRepository.Add(dynamicFieldValues);
            }
        }

    }
}
