/*
 * User group repository that adds deletion by group id and profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IUserGroupRepository : IRepository<DTO.UserGroup, UserGroup>
    {
        void DeleteBy(int groupId, int profileId);
    }
}
