/*
 * Keeps report dynamic field rows through the one-way synchronizable base, which is handed the
 * secure manager and time handler, and adds one delete by user id that holds Locker.Object while
 * it runs.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Helpers;

namespace Galdetec.App.Data.Repositories
{
	public class ReportDynamicFieldRepository : BaseOneWaySynchronizableRepository<Galdetec.App.DTO.ReportDynamicField, Galdetec.App.Data.Entities.ReportDynamicField>, IReportDynamicFieldRepository
	{
		public ReportDynamicFieldRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler) : base(context, secureManager, timeHandler)
		{
		}

		/// <summary>
		/// Takes no profile id, unlike the two-argument DeleteByUserId methods in the other
		/// repositories.
		/// </summary>
		public void DeleteByUserId(int userId)
		{
			lock (Locker.Object)
			{
				// Matches on UserId alone, so the user's rows are removed under every profile.
				_table.Delete(i => i.UserId == userId);
			}
		}
	}
}
