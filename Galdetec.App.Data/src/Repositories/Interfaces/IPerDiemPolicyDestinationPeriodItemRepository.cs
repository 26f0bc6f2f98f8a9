/*
 * Repository of per diem policy destination period items. Items can be deleted by user and
 * profile, or by period and profile, with userId defaulting to 0.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IPerDiemPolicyDestinationPeriodItemRepository : IRepository<DTO.PerDiemPolicyDestinationPeriodItem, PerDiemPolicyDestinationPeriodItem>
    {
        void DeleteByUserId(int userId, int idProfile);
        void DeleteByPerDiemPolicyDestinationPeriodId(int periodId, int profileId, int userId = 0);
    }
}
