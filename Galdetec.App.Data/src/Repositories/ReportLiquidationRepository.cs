/*
 * Keeps report liquidation rows through the one-way synchronizable base and adds one delete that
 * clears a report's liquidation rows within a single profile, run under Locker.Object.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;

namespace Galdetec.App.Data.Repositories
{
	public class ReportLiquidationRepository : BaseOneWaySynchronizableRepository<Galdetec.App.DTO.ReportLiquidation, Galdetec.App.Data.Entities.ReportLiquidation>, IReportLiquidationRepository
	{
		public ReportLiquidationRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler) : base(context, secureManager, timeHandler)
		{
		}

		/// <summary>
		/// Report id comes first and profile id second; when no row matches both, nothing is
		/// deleted.
		/// </summary>
		public void DeleteByReportIdAndIdProfile(int reportId, int profileId)
		{
			lock (Locker.Object)
			{
				// Both the report and the profile must match; the same report under another
				// profile is kept.
				_table.Delete(c => c.ReportId == reportId && c.IdProfile == profileId);
			}
		}
	}
}
