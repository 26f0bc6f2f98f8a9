/*
 * Repository for links between expenses and bank movements, with deletes from either side of the
 * link or for a whole profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class ExpenseBankMovementsRepository : Repository<ExpenseBankMovements, global::Galdetec.App.Data.Entities.ExpenseBankMovements>, IExpenseBankMovementsRepository
    {
        public ExpenseBankMovementsRepository(IDatabase context) : base(context)
        {
        }

        /// <summary>
        /// Removing by expense external id clears every bank movement link of that expense; the
        /// next method does the same from the movement's side.
        /// </summary>
        public void DeleteByExpenseExternalId(string expenseExternalId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.ExpenseExternalId == expenseExternalId);
            }
        }

        public void DeleteByBankMovementExternalId(string BankMovementExternalId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.BankMovementExternalId == BankMovementExternalId);
            }
        }

        /// <summary>
        /// Clears every link the profile owns, whichever expense or movement it joins.
        /// </summary>
        public void DeleteByProfileId(int idProfile)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.IdProfile == idProfile);
            }
        }
    }
}
