/*
 * Repository for projects that adds two operations to the inherited one-way synchronizable
 * storage. It deletes a user's rows within one profile, and it counts uses by name. IncreaseHit
 * matches on Name within the profile returned by GetProfileId and raises that row's Hits by one.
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
    public class ProjectRepository :BaseOneWaySynchronizableRepository<DTO.Project, Entities.Project>,
        IProjectRepository, IIncreaseHits
    {
        public ProjectRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }

        public void DeleteByUserId(int userId, int idProfile)
        {
            lock (Locker.Object)
            {
                // Only rows that match both userId and idProfile are removed. The same user's rows
                // under other profiles stay.
                _table.Delete(i => i.UserId == userId && i.IdProfile == idProfile);
            }
        }

        public void IncreaseHit(string text, int? extraId = null)
        {
            int profileId;
            // The lookup, the increment and the Update share one lock, so concurrent callers using
            // that lock cannot lose an increment.
            lock (Locker.Object)
            {
                profileId = GetProfileId();

                var item = _table.FirstOrDefault(x => x.IdProfile == profileId && x.Name == text);
                // When no project has that name in the profile, nothing happens. Otherwise Hits
                // goes from, say, 7 to 8.
                if (item != null)
                {
                    item.Hits = item.Hits+1;
                    _context.Update(item);
                }
            }
        }
    }
}
