/*
 * Category repository that also counts hits through IIncreaseHits and deletes by user and profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface ICategoryRepository : IRepository<DTO.Category, Category>, IIncreaseHits
    {
        void DeleteByUserId(int userId, int idProfile);
    }
}
