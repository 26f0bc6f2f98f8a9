/*
 * Repository of custom VAT rate amounts, adding deletion by a string external id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface ICustomVATRateAmountRepository : IRepository<DTO.CustomVATRateAmount, CustomVATRateAmount>
    {
        void DeleteByExternalId(string externalId);
    }
}
