/*
 * Contract for per-entity-type synchronizers. Each one names its entity type and group,
 * synchronizes changes since a timestamp in a chosen direction, and can remove its entities
 * locally. The generic form lists pending server updates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// Synchronizes one entity type; the manager runs every registered one.
    /// </summary>
    public interface IEntitySynchronizer
    {
        Type EntityType { get; }

        List<string> Group { get; }

        Task<SyncResult> Synchronize(DateTime timestamp, ISynchronizer synchronizer = null,
            SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default, bool isFirstSync = false);

        void RemoveAllLocally(bool checkUserId = false);
    }

    public interface IEntitySynchronizer<TEntity> where TEntity : IDataEntity, new()
    {
        Task<IEnumerable<TEntity>> GetPendingServerUpdates(DateTime timestamp);
    }
}
