/*
 * Repository for per diem policy destinations, with a hit counter and deletes by policy and by
 * user. It keeps its own ISecureManager because its base takes only the database.
 */
using Galdetec.App.Core;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.DTO;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using System.Linq;
using System;

namespace Galdetec.App.Data.Repositories
{
	public class PerDiemPolicyDestinationRepostory : Repository<Galdetec.App.DTO.PerDiemPolicyDestination, Galdetec.App.Data.Entities.PerDiemPolicyDestination>, IPerDiemPolicyDestinationRepository
	{
		private readonly ISecureManager _secureManager;

		public PerDiemPolicyDestinationRepostory(IDatabase context, ISecureManager secureManager) : base(context)
		{
			this._secureManager = secureManager;
		}

		public void IncreaseHit(string text, int? extraId = null)
		{
			lock (Locker.Object)
			{
				// The value matched against IdProfile is whatever GetActiveUserId returns. The
				// first row with that IdProfile and a Name equal to text gets one more hit; if
				// there is no such row, nothing changes.
				Int32 profileId = _secureManager.GetActiveUserId();
				Entities.PerDiemPolicyDestination cs = _table.FirstOrDefault(x => x.IdProfile == profileId && x.Name == text);
				if (cs != null)
				{
					cs.Hits = cs.Hits + 1;
					_context.Update(cs);
				}
			}
		}

		public void DeleteByPerDiemPolicyId(int policyId, int profileId, int userId = 0)
		{
			lock (Locker.Object)
			{
				// userId defaults to 0, so without it only rows whose UserId is 0 are removed, not
				// every user's destinations for the policy.
				_table.Delete(c => c.PerDiemPolicyId == policyId && c.IdProfile == profileId && c.UserId == userId);
			}
		}

		public void DeleteByUserId(int userId, int idProfile)
		{
			lock (Locker.Object)
			{
				// Removes every destination of the user in that profile, across all policies.
				_table.Delete(i => i.UserId == userId && i.IdProfile == idProfile);
			}
		}
	}
}
