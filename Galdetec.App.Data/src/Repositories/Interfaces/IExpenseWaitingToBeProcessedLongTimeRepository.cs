/*
 * Repository for the ExpenseWaitingToBeProcessedLongTime entity, adding a delete scoped to one
 * profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IExpenseWaitingToBeProcessedLongTimeRepository : IRepository<DTO.ExpenseWaitingToBeProcessedLongTime, ExpenseWaitingToBeProcessedLongTime>
    {
        void DeleteByProfileId(int idProfile);
    }
}
