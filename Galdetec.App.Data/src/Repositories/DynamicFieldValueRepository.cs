/*
 * Repository for dynamic field values, with deletes of all values for an external id or of one
 * field's value for it.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class DynamicFieldValueRepository : Repository<DynamicFieldValue, Data.Entities.DynamicFieldValue>, IDynamicFieldValueRepository
    {
        public DynamicFieldValueRepository(IDatabase context) : base(context)
        { }

        public void DeleteByExternalId(string externalId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.ExternalId == externalId);
            }
        }

        /// <summary>
        /// Narrower than DeleteByExternalId: only the rows of the given dynamic field for that
        /// external id are removed, so values of other fields stay.
        /// </summary>
        public void DeleteByExternalIdAndDynamicFieldId(string externalId, int dynamicFieldId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.ExternalId == externalId && arg.DynamicFieldId == dynamicFieldId);
            }
        }

    }
}
