/*
 * Repository for per diem policy rules, with deletes scoped by policy and by user, each within one
 * profile.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Data.Repositories
{
	public class PerDiemPolicyRuleRepository : Repository<Galdetec.App.DTO.PerDiemPolicyRule, Galdetec.App.Data.Entities.PerDiemPolicyRule>, IPerDiemPolicyRuleRepository
	{
		public PerDiemPolicyRuleRepository(IDatabase context) : base(context)
		{
		}

		public void DeleteByPerDiemPolicyId(int policyId, int profileId, int userId = 0)
		{
			lock (Locker.Object)
			{
				// userId defaults to 0, so a call that omits it removes only rules whose UserId is
				// 0.
				_table.Delete(c => c.PerDiemPolicyId == policyId && c.IdProfile == profileId && c.UserId == userId);
			}
		}

		public void DeleteByUserId(int userId, int idProfile)
		{
			lock (Locker.Object)
			{
				// Removes every rule of the user in the profile, across all policies.
				_table.Delete(i => i.UserId == userId && i.IdProfile == idProfile);
			}
		}
	}
}
