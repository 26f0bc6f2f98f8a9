/*
 * Repository of users to delegate to, deleting by profile id and user id together.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IUsersToDelegateRepository : IRepository<DTO.UserToDelegate, UserToDelegate>
    {
        void Delete(int profileId, int userId);
    }
}
