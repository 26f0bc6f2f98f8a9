/*
 * Storage contract used during synchronization. It opens a store session, reads entities changed
 * since a timestamp, writes and looks up entities, marks changes as unchanged, and deletes removed
 * or all entities, optionally checking the user id.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization
{
    public interface ISynchronizationEntityStore
    {
        IStoreSession OpenSession();

        List<TEntity> GetChangedEntitiesFromDatabase<TEntity>(DateTime timestamp) where TEntity : IDataEntity, new();

        void UpdateDatabaseEntities<TEntity>(IEnumerable<TEntity> entities) where TEntity : IDataEntity, new();

        TEntity GetEntityByKey<TEntity>(object key) where TEntity : IDataEntity, new();

        void DeleteRemovedEntitiesFromDatabase<TEntity>() where TEntity : IDataEntity, new();

        void MarkAllEntitiesAsUnchanged<TEntity>(IEnumerable<TEntity> changes) where TEntity : IDataEntity, new();

        void DeleteAllEntitiesFromDatabase<TEntity>(bool checkUserId) where TEntity : IDataEntity, new();
    }
}
