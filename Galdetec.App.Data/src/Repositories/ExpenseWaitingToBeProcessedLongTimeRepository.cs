/*
 * Repository for expenses waiting to be processed for a long time, with a bulk delete for one
 * profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class ExpenseWaitingToBeProcessedLongTimeRepository : Repository<ExpenseWaitingToBeProcessedLongTime, Data.Entities.ExpenseWaitingToBeProcessedLongTime>, IExpenseWaitingToBeProcessedLongTimeRepository
    {
        public ExpenseWaitingToBeProcessedLongTimeRepository(IDatabase context) : base(context)
        {
        }

        /// <summary>
        /// Matches on the entity's ProfileId column, so every waiting entry of that profile is
        /// removed at once.
        /// </summary>
        public void DeleteByProfileId(int idProfile)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.ProfileId == idProfile);
            }
        }
    }
}
