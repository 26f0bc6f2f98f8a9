/*
 * Project repository with hit counting and deletion by user id and profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IProjectRepository : IRepository<DTO.Project, Project>, IIncreaseHits
    {
        void DeleteByUserId(int userId, int idProfile);
    }
}
