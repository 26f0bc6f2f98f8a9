/*
 * Repository for per diem item rows, with one delete that finds the items through their expense's
 * external id.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Data.Repositories
{
	public class PerDiemItemRepository : Repository<Galdetec.App.DTO.PerDiemItem, Galdetec.App.Data.Entities.PerDiemItem>, IPerDiemItemRepository
	{
		public PerDiemItemRepository(IDatabase context) : base(context)
		{
		}

		public void DeleteByExpenseExternalId(string expenseExternalId)
		{
			lock (Locker.Object)
			{
				// Removes all items of that expense, with no profile filter.
				_table.Delete(c => c.ExpenseExternalId == expenseExternalId);
			}
		}
	}
}
