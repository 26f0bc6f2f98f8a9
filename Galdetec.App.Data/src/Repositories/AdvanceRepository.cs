/*
 * Repository for advances that takes part in two-way synchronization through its base, plus a bulk
 * delete of one report's advances for one profile.
 */
using System;
using System.Linq.Expressions;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class AdvanceRepository : BaseSynchronizableRepository<Advance, Data.Entities.Advance>, IAdvanceRepository
    {
        public AdvanceRepository(IDatabase context, ISynchronizer synchronizer, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, synchronizer, secureManager, timeHandler)
        {}

        /// <summary>
        /// isToReview defaults to false, so a plain call removes only the advances not flagged for
        /// review; passing true removes only the flagged ones, and one call never removes both
        /// kinds.
        /// </summary>
        public void DeleteByReportId(int reportId, int idProfile, bool isToReview = false)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.ReportId == reportId && arg.IdProfile == idProfile && arg.IsToReview == isToReview);
            }
        }
    }
}
