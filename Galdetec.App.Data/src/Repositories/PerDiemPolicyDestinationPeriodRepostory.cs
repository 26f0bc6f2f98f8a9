/*
 * Repository for per diem policy destination periods, with deletes scoped by destination and by
 * user, each within one profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.DTO;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using System;

namespace Galdetec.App.Data.Repositories
{
	public class PerDiemPolicyDestinationPeriodRepostory : Repository<Galdetec.App.DTO.PerDiemPolicyDestinationPeriod, Galdetec.App.Data.Entities.PerDiemPolicyDestinationPeriod>, IPerDiemPolicyDestinationPeriodRepository
	{
		public PerDiemPolicyDestinationPeriodRepostory(IDatabase context) : base(context)
		{
		}

		public void DeleteByPerDiemPolicyDestinationId(int destinationId, int profileId, int userId = 0)
		{
			lock (Locker.Object)
			{
				// userId defaults to 0, so a call without it removes only rows whose UserId is 0;
				// other users' periods for the destination stay.
				_table.Delete(c => c.PerDiemPolicyDestinationId == destinationId && c.IdProfile == profileId && c.UserId == userId);
			}
		}

		public void DeleteByUserId(int userId, int idProfile)
		{
			lock (Locker.Object)
			{
				// Removes every period of the user in that profile, across all destinations.
				_table.Delete(i => i.UserId == userId && i.IdProfile == idProfile);
			}
		}
	}
}
