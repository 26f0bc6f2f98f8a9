/*
 * Repository for advance foreign exchange rows, stamped on add and update by the one-way base,
 * with one extra bulk delete scoped to an advance and a profile.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class AdvanceForeignExchangeRepository : BaseOneWaySynchronizableRepository<AdvanceForeignExchange, Data.Entities.AdvanceForeignExchange>, IAdvanceForeignExchangeRepository
    {
        public AdvanceForeignExchangeRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler) : base(context, secureManager, timeHandler)
        { }

        public void DeleteByAdvanceIdAndIdProfile(int advanceId, int profileId)
        {
            // Rows match only when both the advance id and the profile id agree, so the same
            // advance under another profile is kept; the shared lock keeps this delete from
            // interleaving with other code that locks the same object.
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.AdvanceId == advanceId && arg.IdProfile == profileId);
            }
        }
    }
}
