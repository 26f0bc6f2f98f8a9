/*
 * Repository for expense dynamic field rows, stamped by the one-way base with the active user,
 * plus a bulk delete by user.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class ExpenseDynamicFieldRepository : BaseOneWaySynchronizableRepository<ExpenseDynamicField, Data.Entities.ExpenseDynamicField>, IExpenseDynamicFieldRepository
    {
        public ExpenseDynamicFieldRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        { }

        /// <summary>
        /// Matches on UserId only, so all of that user's rows go at once, with no profile or
        /// expense filter.
        /// </summary>
        public void DeleteByUserId(int userId)
        {
            lock (Locker.Object)
            {
                _table.Delete((i) => i.UserId == userId);
            }
        }
    }
}
