/*
 * Per diem item repository, also deletable by an expense's string external id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
	public interface IPerDiemItemRepository : IRepository<DTO.PerDiemItem, PerDiemItem>
    {
        void DeleteByExpenseExternalId(string expenseExternalId);
    }
}
