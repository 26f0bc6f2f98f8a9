/*
 * Repository for mileage groups that adds a usage counter on top of the inherited one-way
 * synchronizable storage. IncreaseHit raises the Hits of the row whose Name equals the given text
 * within the profile returned by GetProfileId.
 */
using System.Linq;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories.Masters
{
    public class MileageGroupRepository : BaseOneWaySynchronizableRepository<DTO.MileageGroup, Entities.MileageGroup>,
        IMileageGroupRepository, IIncreaseHits
    {
        public MileageGroupRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }

        public void IncreaseHit(string text, int? extraId = null)
        {
            int profileId;
            // The profile lookup, the read, the increment and the Update all run under one shared
            // lock. Callers using that lock therefore cannot read the same Hits value and lose a
            // count.
            lock (Locker.Object)
            {
                profileId = GetProfileId();

                var item = _table.FirstOrDefault(x => x.IdProfile == profileId && x.Name == text);
                // When no row matches, nothing changes and no row is inserted. Otherwise Hits goes
                // from, say, 3 to 4.
                if (item != null)
                {
                    item.Hits = item.Hits + 1;
                    _context.Update(item);
                }
            }
        }
    }
}
