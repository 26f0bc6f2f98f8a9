/*
 * Remembers in memory which server versions of entities have been applied. Entries are keyed by
 * runtime type and the sync key's string form, and hold UpdatedAt and a SavedOnDevice flag.
 * CacheMetadata records or refreshes an entry and leaves it unsaved; SetSavedCacheMetadata then
 * flags every unsaved entry of a type. IsCached matches only saved entries with the same
 * UpdatedAt. Example: key 42 at time T, cached and saved, matches, but the same key at time T2
 * does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization
{
    public class SynchronizerMetadataCache : ISynchronizerMetadataCache
    {
        private List<EntityMetadata> _cache;

        public SynchronizerMetadataCache()
        {
            _cache = new List<EntityMetadata>();
        }

        public void CacheMetadata<TEntity>(TEntity entity) where TEntity : IDataEntity, new()
        {
            // The sync key must be non-null, since ToString is called on it. Keys of different
            // types with the same string form, such as 42 and "42", compare equal.
            var wrappedEntity = new EntityWrapper<TEntity>(entity);
            var metadata = new EntityMetadata
            {
                EntityType = entity.GetType(),
                SyncKey = wrappedEntity.SyncKey.ToString(),
                UpdatedAt = wrappedEntity.UpdatedAt
            };
            var existingMetadata = _cache
                .FirstOrDefault(m => m.SyncKey.Equals(metadata.SyncKey) && m.EntityType == metadata.EntityType);
            if (existingMetadata != null)
            {
                existingMetadata.SavedOnDevice = false;
                existingMetadata.UpdatedAt = metadata.UpdatedAt;
            }
            else
            {
                _cache.Add(metadata);
            }
        }

        public void SetSavedCacheMetadata(Type entityType)
        {
            foreach (var cachedMetadata in _cache.Where(m => m.EntityType == entityType && !m.SavedOnDevice))
            {
                cachedMetadata.SavedOnDevice = true;
            }
        }

        public void ClearCache()
        {
            _cache.Clear();
        }

        public bool IsCached<TEntity>(TEntity entity) where TEntity : IDataEntity, new()
        {
            EntityWrapper<TEntity> wrappedEntity = new EntityWrapper<TEntity>(entity);

            return _cache
                .Any(m => m.SyncKey.Equals(wrappedEntity.SyncKey.ToString())
                          && m.EntityType == entity.GetType()
                          && m.UpdatedAt == wrappedEntity.UpdatedAt
                          && m.SavedOnDevice);
        }

        private class EntityMetadata
        {
            public Type EntityType { get; set; }

            public string SyncKey { get; set; }

            public DateTime UpdatedAt { get; set; }

            public bool SavedOnDevice { get; set; }
        }
    }
}
