/*
 * Dynamic field item repository that tracks hits and deletes either by user id or by string
 * external id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IDynamicFieldItemRepository : IRepository<DTO.DynamicFieldItem, DynamicFieldItem>, IIncreaseHits
    {
        void DeleteByUserId(int userId);
        void DeleteByExternalId(string externalId);
    }
}
