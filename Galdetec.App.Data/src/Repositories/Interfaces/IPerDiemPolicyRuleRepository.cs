/*
 * Per diem rule repository, deletable by user and profile, or by policy and profile with userId
 * defaulting to 0.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IPerDiemPolicyRuleRepository : IRepository<DTO.PerDiemPolicyRule, PerDiemPolicyRule>
    {
        void DeleteByUserId(int userId, int idProfile);
        void DeleteByPerDiemPolicyId(int policyId, int profileId, int userId = 0);
    }
}
