/*
 * Builds a change fingerprint for an entity: its UpdatedAt formatted to whole seconds as
 * yyyyMMddHHmmss, an underscore, then an MD5 string of the entity.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Core.Helpers;

namespace Galdetec.App.Core.Synchronization
{
    public static class EntityExtensions
    {
        public static string GetUniqueHash<TEntity>(this TEntity entity) where TEntity : IDataEntity, new()
        {
            var wrapper = new EntityWrapper<TEntity>(entity);
            return $"{wrapper.UpdatedAt.ToString("yyyyMMddHHmmss")}_{MD5.GetMd5String(entity)}";
        }
    }
}
