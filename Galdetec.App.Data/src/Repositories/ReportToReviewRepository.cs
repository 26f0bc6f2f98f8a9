/*
 * Repository for reports awaiting review, with deletes for one report and for a whole profile.
 */
using System;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;

namespace Galdetec.App.Data.Repositories
{
    public class ReportToReviewRepository : Repository<Galdetec.App.DTO.ReportToReview, Galdetec.App.Data.Entities.ReportToReview>, IReportToReviewRepository
    {

		public ReportToReviewRepository(IDatabase context) : base(context)
        {
        }

		public void Delete(int externalId, int idProfile)
		{
			lock (Locker.Object)
			{
				// Removes the rows with this ExternalId in that profile only.
				_table.Delete(c => c.ExternalId == externalId && c.IdProfile == idProfile);
			}
		}

		public void DeleteByUserId(int idProfile)
		{
			lock (Locker.Object)
			{
				// Takes only a profile id and removes every row with that IdProfile, with no user
				// filter.
				_table.Delete(c => c.IdProfile == idProfile);
			}
		}
	}
}
