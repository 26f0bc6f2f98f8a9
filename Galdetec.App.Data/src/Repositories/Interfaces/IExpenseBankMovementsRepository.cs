/*
 * Repository of links between expenses and bank movements. Links can be deleted by expense
 * external id, by bank movement external id, or by profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IExpenseBankMovementsRepository : IRepository<DTO.ExpenseBankMovements, ExpenseBankMovements>
    {
        void DeleteByExpenseExternalId(string expenseExternalId);
        void DeleteByBankMovementExternalId(string BankMovementExternalId);
        void DeleteByProfileId(int idProfile);
    }
}
