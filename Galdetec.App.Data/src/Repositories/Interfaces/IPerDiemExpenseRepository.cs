/*
 * Per diem expense repository that adds deletion by an expense's string external id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IPerDiemExpenseRepository : IRepository<DTO.PerDiemExpense, PerDiemExpense>
    {
        void DeleteByExpenseExternalId(string expenseExternalId);
    }
}
