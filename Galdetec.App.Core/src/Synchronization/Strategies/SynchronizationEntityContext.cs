/*
 * Bundles what one strategy run needs for a single entity type: store, proxy, repository,
 * synchronizer, timestamp, direction, and separate server and local change sets. The constructor
 * creates both change sets with empty ChangedEntities, so strategies can test HasPendingChanges
 * without null checks. DiscardedEntities starts as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization.Strategies
{
    public sealed class SynchronizationEntityContext<TSyncEntity> where TSyncEntity : IDataEntity, new()
    {
        public ISynchronizationEntityStore Store { get; set; }

        public ISynchronizationEntityProxy<TSyncEntity> Proxy { get; set; }

        public ISynchronizationEntityRepository<TSyncEntity> Repository { get; set; }

        public ISynchronizer Synchronizer { get; set; }

        public DateTime Timestamp { get; set; }

        public SynchronizationDirection SynchronizationDirection { get; set; }

        public SynchronizationChangesContext Server { get; set; }

        public SynchronizationChangesContext Local { get; set; }

        public SynchronizationEntityContext()
        {
            Server = new SynchronizationChangesContext();
            Local = new SynchronizationChangesContext();
        }

        public class SynchronizationChangesContext
        {
            public SynchronizationChangesContext()
            {
                ChangedEntities = new List<TSyncEntity>();
            }

            public List<TSyncEntity> ChangedEntities { get; set; }

            /// <summary>
            /// False both for a null list and for an empty one.
            /// </summary>
            public bool HasPendingChanges => ChangedEntities != null && ChangedEntities.Any();

            public List<TSyncEntity> DiscardedEntities { get; set; }

            public bool HasDiscardedEntities => DiscardedEntities != null && DiscardedEntities.Any();

            /// <summary>
            /// Rebuilt on every read as a new list of the entities whose SyncState is Added or
            /// AddFailed. Example: Added, Updated, AddFailed gives two entries. Changing the
            /// returned list does not touch ChangedEntities.
            /// </summary>
            public List<TSyncEntity> AddedEntities => HasPendingChanges
                ? ChangedEntities.Where(e => new EntityWrapper<TSyncEntity>(e).SyncState == SynchronizationState.Added ||
                                             new EntityWrapper<TSyncEntity>(e).SyncState == SynchronizationState.AddFailed).ToList()
                : Enumerable.Empty<TSyncEntity>().ToList();

            public bool HasAddedChanges => AddedEntities != null && AddedEntities.Any();
        }
    }
}
