/*
 * Stores per-diem expense rows through the generic repository and adds one bulk delete keyed by
 * the expense's external id, run under the same Locker.Object lock the other repositories here
 * take.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Data.Repositories
{
	public class PerDiemExpenseRepository : Repository<Galdetec.App.DTO.PerDiemExpense, Galdetec.App.Data.Entities.PerDiemExpense>, IPerDiemExpenseRepository
	{
		/// <summary>
		/// Takes only the database, with no secure manager, synchronizer or time handler.
		/// </summary>
		public PerDiemExpenseRepository(IDatabase context) : base(context)
		{
		}

		public void DeleteByExpenseExternalId(string expenseExternalId)
		{
			lock (Locker.Object)
			{
				// Deletes every per-diem expense row sharing this external id, whatever the
				// profile.
				_table.Delete(c => c.ExpenseExternalId == expenseExternalId);
			}
		}
	}
}
