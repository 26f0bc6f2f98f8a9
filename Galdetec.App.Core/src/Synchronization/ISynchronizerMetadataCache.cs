/*
 * Records entities as cached for synchronization metadata, marks a type's cache as saved, and can
 * clear everything.
 */
using System;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization
{
    public interface ISynchronizerMetadataCache
    {
        void CacheMetadata<TEntity>(TEntity entity) where TEntity : IDataEntity, new();

        void SetSavedCacheMetadata(Type entityType);

        void ClearCache();

        bool IsCached<TEntity>(TEntity entity) where TEntity : IDataEntity, new();
    }
}
