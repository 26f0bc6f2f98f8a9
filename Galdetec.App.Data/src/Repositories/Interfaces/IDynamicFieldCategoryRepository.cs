/*
 * Dynamic field category repository that aliases the entity namespace as DTOE and deletes by
 * dynamic field and profile.
 */
using Galdetec.App.Core.Infrastructure;
using DTOE = Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IDynamicFieldCategoryRepository : IRepository<DTO.DynamicFieldCategory, DTOE.DynamicFieldCategory>
    {
        void DeleteByDynamicField(int dynamicFieldId, int profileId);
    }
}
