/*
 * Repository of custom VAT rate categories, deleted by custom VAT rate id within one profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface ICustomVATRateCategoryRepository : IRepository<DTO.CustomVATRateCategory, CustomVATRateCategory>
    {
        void DeleteByCustomVATRate(int CustomVATRateId, int profileId);
    }
}
