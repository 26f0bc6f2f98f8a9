/*
 * Destination period repository with deletion by user and profile, or by destination and profile,
 * where userId defaults to 0 when omitted.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IPerDiemPolicyDestinationPeriodRepository : IRepository<DTO.PerDiemPolicyDestinationPeriod, PerDiemPolicyDestinationPeriod>
    {
        void DeleteByUserId(int userId, int idProfile);
        void DeleteByPerDiemPolicyDestinationId(int destinationId, int profileId, int userId = 0);
    }
}
