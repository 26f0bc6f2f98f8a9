using System;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// Last synchronization time per user and entity type.
    /// </summary>
    public interface ISynchronizationMetadataStore
    {
        DateTime GetEntitySyncTimestamp(string user, Type entityType);

        void SaveEntitySyncTimestamp(string user, Type entityType, DateTime timestamp);
    }
}
