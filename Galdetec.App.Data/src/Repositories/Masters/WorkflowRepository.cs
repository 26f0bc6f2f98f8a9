/*
 * Repository for workflows that adds a usage counter on top of the inherited one-way
 * synchronizable storage. IncreaseHit raises the Hits of the workflow whose Name equals the given
 * text within the profile returned by GetProfileId.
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
    public class WorkflowRepository : BaseOneWaySynchronizableRepository<DTO.Workflow, Entities.Workflow>,
        IWorkflowRepository, IIncreaseHits
    {
        public WorkflowRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }
        public void IncreaseHit(string text, int? extraId = null)
        {
            int profileId;
            // The lookup, increment and Update share one lock, so concurrent callers using that
            // lock cannot both read the same count.
            lock (Locker.Object)
            {
                profileId = GetProfileId();

                var item = _table.FirstOrDefault(x => x.IdProfile == profileId && x.Name == text);
                // When no workflow matches, nothing changes and nothing is created. Otherwise Hits
                // goes from, say, 5 to 6.
                if (item != null)
                {
                    item.Hits = item.Hits + 1;
                    _context.Update(item);
                }
            }
        }
    }
}
