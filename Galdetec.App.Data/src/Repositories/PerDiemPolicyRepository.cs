/*
 * Per diem policy repository on the one-way synchronizable base, adding a usage counter and a
 * delete per user.
 */
using System;
using System.Linq;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;

namespace Galdetec.App.Data.Repositories
{
	public class PerDiemPolicyRepository : BaseOneWaySynchronizableRepository<Galdetec.App.DTO.PerDiemPolicy, Galdetec.App.Data.Entities.PerDiemPolicy>, IPerDiemPolicyRepository
	{
		public PerDiemPolicyRepository(IDatabase context, ISecureManager secureRepository, ITimeHandler timeHandler) : base(context, secureRepository, timeHandler)
		{
		}

		public void IncreaseHit(string text, int? extraId = null)
		{
			lock (Locker.Object)
			{
				Int32 profileId = GetProfileId();
				// The current profile and an exact Name match select the first policy; if there is
				// none, nothing changes, otherwise Hits rises by one, read and written under the
				// same lock.
				var cs = _table.FirstOrDefault(x => x.IdProfile == profileId && x.Name == text);
				if (cs != null)
				{
					cs.Hits = cs.Hits + 1;
					_context.Update(cs);
				}
			}
		}

		public void DeleteByUserId(int userId, int idProfile)
		{
			lock (Locker.Object)
			{
				// Both values must match, so the same user's policies in other profiles remain.
				_table.Delete(i => i.UserId == userId && i.IdProfile == idProfile);
			}
		}
	}
}
