/*
 * Repository that maps NestedCustomFieldRootConfiguration DTOs to entities and deletes by nested
 * custom field id within a profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface INestedCustomFieldConfigurationRepository : IRepository<DTO.NestedCustomFieldRootConfiguration, NestedCustomFieldRootConfiguration>
    {
        void DeleteByNestedCustomFieldId(int nestedCustomFieldId, int profileId);
    }
}
