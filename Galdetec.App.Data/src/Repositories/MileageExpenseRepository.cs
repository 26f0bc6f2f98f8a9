/*
 * Mileage repository on the synchronizable base, which also receives the synchronizer, with two
 * bulk deletes keyed by report and profile.
 */
using System;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;

namespace Galdetec.App.Data.Repositories
{
	public class MileageExpenseRepository : BaseSynchronizableRepository<Galdetec.App.DTO.Mileage, Galdetec.App.Data.Entities.Mileage>, IMileageExpenseRepository
	{
		public MileageExpenseRepository(IDatabase context, ISynchronizer synchronizer, Core.Managers.ISecureManager secureManager, ITimeHandler timeHandler) : base(context, synchronizer, secureManager, timeHandler)
		{
		}

		public void DeleteByReportId(int reportId, int idProfile)
		{
			lock (Locker.Object)
			{
				// Removes every mileage row of the report in that profile, whether or not it is
				// flagged for review.
				_table.Delete(c => c.ReportId == reportId && c.IdProfile == idProfile);
			}
		}

		public void DeleteToReviewByReportId(int reportId, int idProfile)
		{
			lock (Locker.Object)
			{
				// Narrower than DeleteByReportId: only rows also flagged IsToReview go, so the
				// report's other mileage rows stay.
				_table.Delete(c => c.ReportId == reportId && c.IdProfile == idProfile && c.IsToReview);
			}
		}
	}
}
