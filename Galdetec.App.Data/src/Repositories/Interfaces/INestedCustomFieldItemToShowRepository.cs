/*
 * Repository of nested custom field items to show, deleted by a custom field id and a profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface INestedCustomFieldItemToShowRepository : IRepository<DTO.NestedCustomFieldItemToShow, NestedCustomFieldItemToShow>
    {
        void DeleteByNestedCustomFieldId(int rootCustomFieldId, int profileId);
    }
}
