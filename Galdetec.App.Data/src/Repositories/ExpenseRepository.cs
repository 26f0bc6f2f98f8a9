/*
 * Repository for expenses with two-way synchronization through its base, plus two bulk deletes
 * scoped to one report and profile.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using Galdetec.App.Core;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class ExpenseRepository : BaseSynchronizableRepository<Expense, Data.Entities.Expense>, IExpenseRepository
    {
        public ExpenseRepository(IDatabase context, ISynchronizer synchronizer, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, synchronizer, secureManager, timeHandler)
        { }

        /// <summary>
        /// Deletes every expense of the report for the profile, whether or not it is flagged for
        /// review.
        /// </summary>
        public void DeleteByReportId(int reportId, int idProfile)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.ReportId == reportId && arg.IdProfile == idProfile);
            }
        }

        /// <summary>
        /// Removes only the expenses with IsToReview set, so the report's other expenses for that
        /// profile are kept.
        /// </summary>
        public void DeleteToReviewByReportId(int reportId, int idProfile)
        {
            lock (Locker.Object)
            {
                var x = _table.Delete(a => a.ReportId == reportId && a.IdProfile == idProfile && a.IsToReview);
            }
        }
    }
}
