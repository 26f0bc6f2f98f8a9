using System;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// Queues synchronization requests and tells whether local writes should trigger one.
    /// </summary>
    public interface ISynchronizer
    {
        event Action SynchronizationFinished;

        event Action SynchronizationQueueEmpty;

        event Action<ProgressState> SynchronizationProgress;

        event Action SynchronizationAllStarted;

        bool IsTransaction { get; }

        bool IsSynchronizationDisabled { get; }

        void SynchronizeAll(string @group = null, Action<SynchronizationResult> callback = null);

        void ReSynchronizeAll();

        void ReSynchronize<TEntity>(Action<SynchronizationResult> callback = null) where TEntity : IDataEntity, new();

        void Synchronize<TEntity>(Action<SynchronizationResult> callback = null, SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default)
            where TEntity : IDataEntity, new();

        /// <summary>
        /// Writes made inside the returned context's using block queue no synchronization.
        /// </summary>
        SynchronizationModeContext CreateNoSynchronizationContext();

        TransactionContext CreateTransactionContext();

        void CleanSynchronizationQueue();

        bool IsSynchronizationQueueEmpty();
    }
}
