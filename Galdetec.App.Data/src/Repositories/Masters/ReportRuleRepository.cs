/*
 * Repository for report rules that adds a usage counter on top of the inherited one-way
 * synchronizable storage. IncreaseHit raises Hits on the rule whose RuleName equals the given text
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
    public class ReportRuleRepository : BaseOneWaySynchronizableRepository<DTO.ReportRule, Entities.ReportRule>,
        IReportRuleRepository, IIncreaseHits
    {
        public ReportRuleRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }

        public void IncreaseHit(string text, int? extraId = null)
        {
            int profileId;
            // The read, the increment and the Update happen under the same shared lock, so
            // concurrent callers using that lock cannot overwrite each other's count.
            lock (Locker.Object)
            {
                profileId = GetProfileId();

                // Matching is on RuleName here, whereas the other hit-counting repositories match
                // on Name.
                var item = _table.FirstOrDefault(x => x.IdProfile == profileId && x.RuleName == text);
                // An unknown rule name changes nothing. Otherwise Hits goes from, say, 0 to 1.
                if (item != null)
                {
                    item.Hits = item.Hits + 1;
                    _context.Update(item);
                }
            }
        }
    }
}
