/*
 * Dynamic field value repository. Values can be deleted by string external id alone, or narrowed
 * to one dynamic field id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IDynamicFieldValueRepository : IRepository<DTO.DynamicFieldValue, DynamicFieldValue>
    {
        void DeleteByExternalId(string externalId);

        void DeleteByExternalIdAndDynamicFieldId(string externalId, int dynamicFieldId);
    }
}
