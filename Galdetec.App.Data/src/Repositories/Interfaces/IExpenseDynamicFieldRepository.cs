/*
 * Expense dynamic field repository that adds deletion by user id only, with no profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IExpenseDynamicFieldRepository : IRepository<DTO.ExpenseDynamicField, ExpenseDynamicField>
    {
        void DeleteByUserId(int userId);
    }
}
