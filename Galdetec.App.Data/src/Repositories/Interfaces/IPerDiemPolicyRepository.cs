/*
 * Per diem policy repository with hit counting and deletion scoped to a user and a profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IPerDiemPolicyRepository : IRepository<DTO.PerDiemPolicy, PerDiemPolicy>, IIncreaseHits
	{
		void DeleteByUserId(int userId, int profileId);
    }
}
