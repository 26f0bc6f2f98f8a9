/*
 * Declares reading a dynamic field's records as DTOs per profile, and reconciling stored records
 * from data entities for a field id and profile.
 */
using System.Collections.Generic;
using Galdetec.App.DTO;
using EntityRecord = Galdetec.App.Data.Entities.DynamicFieldRecord;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IDynamicFieldRecordManager
    {
        IEnumerable<DynamicFieldRecord> GetRecords(int profileId, int dynamicFieldId);
        void ReconcileRecords(IEnumerable<EntityRecord> entityRecords, int entityFieldId, int profileId);
    }
}
