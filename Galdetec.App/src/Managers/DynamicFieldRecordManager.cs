/*
 * Keeps the records attached to a custom field, per profile. ReconcileRecords replaces a field's
 * records by deleting all of them and inserting the supplied ones, normalising the Default type to
 * Text. GetRecords reads them back by profile and field.
 */
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.Managers
{
    public class DynamicFieldRecordManager : IDynamicFieldRecordManager
    {
        private readonly IDynamicFieldRecordRepository _dynamicFieldRecordRepository;

        public DynamicFieldRecordManager(IDynamicFieldRecordRepository dynamicFieldRecordRepository)
        {
            _dynamicFieldRecordRepository = dynamicFieldRecordRepository;
        }

        public IEnumerable<DynamicFieldRecord> GetRecords(int profileId, int dynamicFieldId)
        {
            return _dynamicFieldRecordRepository.Select(
                i => i.ProfileId == profileId && i.DynamicFieldId == dynamicFieldId
            );
        }

        public void ReconcileRecords(
            IEnumerable<Data.Entities.DynamicFieldRecord> entityRecords,
            int entityFieldId,
            int profileId
        )
        {
            // Deleting first makes the supplied list the complete set; a null or empty list leaves
            // the field with no records.
            _dynamicFieldRecordRepository.DeleteByDynamicFieldId(entityFieldId, profileId);

            if (entityRecords != null && entityRecords.Any())
            {
                foreach (Data.Entities.DynamicFieldRecord entity in entityRecords)
                {
                    // Each record keeps its incoming Id but takes the profile and field id from
                    // the arguments; Default type is stored as Text, and any other type is kept as
                    // given.
                    _dynamicFieldRecordRepository.Add(new DynamicFieldRecord
                    {
                        Id = entity.Id,
                        ProfileId = profileId,
                        DynamicFieldId = entityFieldId,
                        Name = entity.Name,
                        IsRequired = entity.IsRequired,
                        DynamicFieldSourceId = entity.DynamicFieldSourceId,
                        Type = entity.Type == DynamicFieldTypeEnum.Default ?
                            DynamicFieldTypeEnum.Text : entity.Type
                    });
                }
            }
        }
    }
}
