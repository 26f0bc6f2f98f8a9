/*
 * Dynamic field record repository that deletes by dynamic field id within a profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IDynamicFieldRecordRepository : IRepository<DTO.DynamicFieldRecord, DynamicFieldRecord>
    {
        void DeleteByDynamicFieldId(int dynamicFieldId, int profileId);
    }
}
