/*
 * Repository for dynamic field items, stamped by the one-way base, with bulk deletes by user id or
 * external id and a hit counter exposed through IIncreaseHits.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class DynamicFieldItemRepository : BaseOneWaySynchronizableRepository<DynamicFieldItem, Data.Entities.DynamicFieldItem>, IDynamicFieldItemRepository, IIncreaseHits
    {
        public DynamicFieldItemRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        { }

        public void DeleteByUserId(int userId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.UserId == userId);
            }
        }

        public void DeleteByExternalId(string externalId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.ExternalId == externalId);
            }
        }

        /// <summary>
        /// This method increase the hit to the name of the dynamic field item
        /// </summary>
        /// <param name="text"></param>
        /// <param name="extraId"></param>
        public void IncreaseHit(string text, int? extraId = null)
        {
            lock (Locker.Object)
            {
                int idProfile = this.GetProfileId();
                // Looks only at the active user's item with the given field id and exact Name;
                // string Equals is case-sensitive, so "Taxi" and "taxi" are different items. When
                // nothing matches, no row is touched.
                Data.Entities.DynamicFieldItem entity = _table.FirstOrDefault(x => x.IdProfile == idProfile && x.DynamicFieldId == extraId && x.Name.Equals(text));
                if (entity != null)
                {
                    // Only the first match is incremented and saved through the context; this
                    // method does not call OnUpdating, so the base stamp is not reapplied here.
                    entity.Hits++;
                    _context.Update(entity);
                }
            }
        }
    }
}
