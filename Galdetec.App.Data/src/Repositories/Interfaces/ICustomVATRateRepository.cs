/*
 * Custom VAT rate repository that adds deletion by rate id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface ICustomVATRateRepository : IRepository<DTO.CustomVATRate, CustomVATRate>
    {
        void DeleteById(int id);
    }
}
