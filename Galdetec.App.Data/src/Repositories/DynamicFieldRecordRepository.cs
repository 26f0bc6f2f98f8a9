/*
 * Repository for dynamic field records, with a bulk delete of one field's records.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class DynamicFieldRecordRepository : Repository<DynamicFieldRecord, Data.Entities.DynamicFieldRecord>, IDynamicFieldRecordRepository
    {
        public DynamicFieldRecordRepository(IDatabase context) : base(context)
        { }

        /// <summary>
        /// Both the field id and the profile id must match, so records of the same field under
        /// another profile are kept.
        /// </summary>
        public void DeleteByDynamicFieldId(int dynamicFieldId, int profileId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.DynamicFieldId == dynamicFieldId && arg.ProfileId == profileId);
            }
        }
    }
}
