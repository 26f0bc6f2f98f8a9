/*
 * Repository for routes that adds a usage counter on top of the inherited one-way synchronizable
 * storage. IncreaseHit raises the Hits of the route whose Name equals the given text within the
 * profile returned by GetProfileId.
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
    public class RouteRepository : BaseOneWaySynchronizableRepository<DTO.Route, Entities.Route>, IRouteRepository, IIncreaseHits
    {
        public RouteRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }

        public void IncreaseHit(string text, int? extraId = null)
        {
            int profileId;
            // Keeping the lookup, increment and Update under one shared lock stops concurrent
            // callers using it from losing increments.
            lock (Locker.Object)
            {
                profileId = GetProfileId();

                var item = _table.FirstOrDefault(x => x.IdProfile == profileId && x.Name == text);
                // No match means no change and no new row. Otherwise Hits goes from, say, 2 to 3.
                if (item != null)
                {
                    item.Hits = item.Hits + 1;
                    _context.Update(item);
                }
            }
        }
    }
}
