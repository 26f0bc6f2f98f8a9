/*
 * Repository for per diem period items, with deletes scoped by period and by user, each within one
 * profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.DTO;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using System;

namespace Galdetec.App.Data.Repositories
{
	public class PerDiemPolicyDestinationPeriodItemRepostory : Repository<Galdetec.App.DTO.PerDiemPolicyDestinationPeriodItem, Galdetec.App.Data.Entities.PerDiemPolicyDestinationPeriodItem>, IPerDiemPolicyDestinationPeriodItemRepository
	{
		public PerDiemPolicyDestinationPeriodItemRepostory(IDatabase context) : base(context)
		{
		}

		public void DeleteByPerDiemPolicyDestinationPeriodId(int periodId, int profileId, int userId = 0)
		{
			lock (Locker.Object)
			{
				// userId defaults to 0, so a call without it removes only the period's rows whose
				// UserId is 0, not rows of every user.
				_table.Delete(c => c.PerDiemPolicyDestinationPeriodId == periodId && c.IdProfile == profileId && c.UserId == userId);
			}
		}

		public void DeleteByUserId(int userId, int idProfile)
		{
			lock (Locker.Object)
			{
				// Removes all of one user's items in the profile, whatever period they belong to.
				_table.Delete(i => i.UserId == userId && i.IdProfile == idProfile);
			}
		}
	}
}
