/*
 * Report repository on the synchronizable base, with one delete by external id within a profile.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Repositories
{
	public class ReportRepository : BaseSynchronizableRepository<Galdetec.App.DTO.Report, Galdetec.App.Data.Entities.Report>, IReportRepository
	{
		public ReportRepository(IDatabase context, ISynchronizer synchronizer, ISecureManager secureManager, ITimeHandler timeHandler) : base(context, synchronizer, secureManager, timeHandler)
		{
		}

		public void Delete(int externalId, int idProfile)
		{
			lock (Locker.Object)
			{
				// ExternalId is compared as an int together with the profile, so a report with the
				// same external id in another profile stays.
				_table.Delete(c => c.ExternalId == externalId && c.IdProfile == idProfile);
			}
		}
	}
}
