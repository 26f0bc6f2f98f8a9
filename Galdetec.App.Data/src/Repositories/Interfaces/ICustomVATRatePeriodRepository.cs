/*
 * Repository of custom VAT rate periods, deleted by custom VAT rate id within one profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface ICustomVATRatePeriodRepository : IRepository<DTO.CustomVATRatePeriod, CustomVATRatePeriod>
    {
        void DeleteByCustomVATRate(int CustomVATRateId, int profileId);
    }
}
