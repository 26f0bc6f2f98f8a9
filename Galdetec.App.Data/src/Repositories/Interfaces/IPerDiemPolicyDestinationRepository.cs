/*
 * Per diem destination repository with hit counting, deletion by user and profile, and deletion by
 * policy and profile with userId defaulting to 0.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IPerDiemPolicyDestinationRepository : IRepository<DTO.PerDiemPolicyDestination, PerDiemPolicyDestination>, IIncreaseHits
    {
        void DeleteByUserId(int userId, int idProfile);
        void DeleteByPerDiemPolicyId(int policyId, int profileId, int userId = 0);
    }
}
