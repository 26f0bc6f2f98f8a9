using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using System;
using SQLite;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// SynchronizableDataEntity is a base implementation of IDataEntity interface.
    /// </summary>
    public abstract class SynchronizableDataEntity : IDataEntity
    {
        /// <summary>
        /// The attributes here satisfy the wrapper's required profile key and optional sync state;
        /// UpdatedAt and IsRemoved are found by name.
        /// </summary>
        [ProfileKey]
        public int IdProfile { get; set; }

        [SyncState]
        public SynchronizationState SyncState { get; set; }
        public DateTime UpdatedAt { get; set; }
        public Boolean IsRemoved { get; set; }
        public Boolean Persist { get; set; }
    }

    /// <summary>
    /// TwoWaySynchronizableDataEntity specifies an entity that is synchronized in both sides of database and specifies a Guid key field.
    /// </summary>
    public abstract class TwoWaySynchronizableDataEntity : SynchronizableDataEntity
    {
        /// <summary>
        /// Both the name and the attribute match the wrapper's Guid key lookup.
        /// </summary>
        [GuidKey]
        public Guid Guid { get; set; }
    }
}
