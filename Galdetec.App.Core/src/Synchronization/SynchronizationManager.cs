/*
 * Coordinates synchronization of local entities with their per-entity synchronizers. Public calls
 * and SynchronizationRequest messages on the hub become SynchronizationTask objects pushed to a
 * queue. The queue calls back OnSynchronizationStarted, which dispatches on the task type. Each
 * attempt goes through DoSynchronization, which reads the last sync time per user and entity,
 * moves it back by a fixed offset, runs the synchronizer and saves the new time when downloads
 * succeed. Failed attempts are retried with a growing delay. The mode and transaction flags live
 * in a shared context object, and the IoC container must be injected before any synchronizer can
 * be resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Managers;
using Polly;
using TinyMessenger;

namespace Galdetec.App.Core.Synchronization
{
    public class SynchronizationManager : ISynchronizer, Infrastructure.Ioc.IStartable, ISynchronizationModeContextAware,
        ISynchronizationTransactionAware, IContainerHost
    {
        /// <summary>
        /// The retry loops test "++retries &gt; MAX_RETRIES", so a failing synchronizer runs 4
        /// times, with waits of 1, 2 and 3 seconds between attempts.
        /// </summary>
        public const int MAX_RETRIES = 3;
        /// <summary>
        /// Holds IsTransaction and IsSynchronizationDisabled, so these flags are shared with
        /// whatever else uses the same context object.
        /// </summary>
        private IMultithreadingSynchronizationContext _synchronizerContext;
        private readonly ISynchronizerQueue _queue;
        private readonly ITinyMessengerHub _messenger;
        private readonly ISynchronizationMetadataStore _metadata;
        private readonly ISynchronizerMetadataCache _metadataCache;
        private readonly ISecureManager _secureManager;
        private readonly ITimeHandler _timeHandler;
        /// <summary>
        /// Subtracted from each stored timestamp, so every request reaches 10 minutes back before
        /// the last saved sync time.
        /// </summary>
        private readonly TimeSpan _offset = TimeSpan.FromMinutes(10);
        /// <summary>
        /// Set through IContainerHost.SetContainer. All synchronizer lookups resolve from it.
        /// </summary>
        private IContainer _container;
        /// <summary>
        /// While true, new requests are dropped. It is cleared by Startup, by
        /// StopCleanSynchronizationQueue, by IsSynchronizationQueueEmpty, and when
        /// DoSynchronization finds the queue empty.
        /// </summary>
        private bool _cleanningSynchronizationQueue;

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action SynchronizationFinished = () => { };
        public event Action SynchronizationQueueEmpty = () => { };
        public event Action<ProgressState> SynchronizationProgress = _ => { };
        public event Action SynchronizationAllStarted = () => { };

        public SynchronizationManager(ISynchronizerQueue queue, ITinyMessengerHub messenger,
            ISynchronizationMetadataStore metadata, ISynchronizerMetadataCache metadataCache, 
            IMultithreadingSynchronizationContext synchronizerContext, ISecureManager secureManager, ITimeHandler timeHandler)
        {
            _synchronizerContext = synchronizerContext;
            _queue = queue;
            // The queue drives execution: each task it starts comes back here through
            // OnSynchronizationStarted.
            _queue.SynchronizationStarted += OnSynchronizationStarted;
            _secureManager = secureManager;
            _timeHandler = timeHandler;
            _messenger = messenger;
            _metadata = metadata;
            _metadataCache = metadataCache;
            // Injects the container into this instance through IContainerHost.SetContainer;
            // GetEntitySynchronizer depends on it.
            Bootstrapper.InjectContainerToHost(this);
        }

        public bool IsTransaction 
        {
            get => _synchronizerContext.IsTransaction;
            private set => _synchronizerContext.IsTransaction = value; 
        }
        public bool IsSynchronizationDisabled
        {
            get => _synchronizerContext.IsSynchronizationDisabled;
            private set => _synchronizerContext.IsSynchronizationDisabled = value;
        }
       
        /// <summary>
        /// Guards SynchronizeAllEntities so only one full pass runs at a time.
        /// </summary>
        public bool IsSynchronizing { get; private set; }
        /// <summary>
        /// Incremented once per full pass that completes without an exception.
        /// </summary>
        public int SynchronizationCounter { get; private set; }

        public void SynchronizeAll(string @group = null, Action<SynchronizationResult> callback = null)
        {
            OnSynchronizationRequested(SynchronizationRequest.SynchonizeAll(group, callback));
        }

        public void ReSynchronizeAll()
        {
            OnSynchronizationRequested(SynchronizationRequest.ReSynchonizeAll());
        }

        public void ReSynchronize<TEntity>(Action<SynchronizationResult> callback = null) where TEntity : IDataEntity, new()
        {
            OnSynchronizationRequested(SynchronizationRequest.ReSynchronizeOne<TEntity>(callback));
        }

        public void Synchronize<TEntity>(Action<SynchronizationResult> callback = null, SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default)
            where TEntity : IDataEntity, new()
        {
            OnSynchronizationRequested(SynchronizationRequest.ForEntity<TEntity>(synchronizationDirection, callback));
        }

        public void Synchronize(Type entityType, Action<SynchronizationResult> callback = null, SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default)
        {
            OnSynchronizationRequested(SynchronizationRequest.ForEntity(entityType, synchronizationDirection, callback));
        }

        /// <summary>
        /// Uses the same adjusted per-user timestamp as a normal sync. If no typed synchronizer
        /// resolves for TEntity, it returns an empty sequence.
        /// </summary>
        public async Task<IEnumerable<TEntity>> GetPendingServerUpdates<TEntity>() where TEntity : IDataEntity, new()
        {
            if (GetEntitySynchronizer(typeof(TEntity)) is IEntitySynchronizer<TEntity> synchronizer)
            {
                var user = _secureManager.GetActiveUser();

                var timestamp = AdjustTimestamp(_metadata.GetEntitySyncTimestamp(user, typeof(TEntity)));
                return await synchronizer.GetPendingServerUpdates(timestamp);
            }
            return Enumerable.Empty<TEntity>();
        }

        /// <summary>
        /// Create a context where all entity updates will not be synchronized
        /// </summary>
        public SynchronizationModeContext CreateNoSynchronizationContext()
        {
            // The context is created before the flag changes, so its constructor sees the mode
            // that was in effect beforehand.
            var syncContext = new SynchronizationModeContext(this);
            IsSynchronizationDisabled = true;

            return syncContext;
        }
        /// <summary>
        /// Create a context where all entity updates will be synchronized
        /// </summary>
        public SynchronizationModeContext CreateSynchronizationContext()
        {
            var syncContext = new SynchronizationModeContext(this);
            IsSynchronizationDisabled = false;

            return syncContext;
        }

        public TransactionContext CreateTransactionContext()
        {
            // Stays true until SynchronizeTransaction is called through
            // ISynchronizationTransactionAware.
            IsTransaction = true;
            return new TransactionContext(this);
        }

        public void Startup()
        {
            // Subscribing here lets any SynchronizationRequest published on the hub reach
            // OnSynchronizationRequested, the same path the public methods use.
            _cleanningSynchronizationQueue = false;
            _messenger.Subscribe<SynchronizationRequest>(OnSynchronizationRequested);
        }

        void IContainerHost.SetContainer(IContainer container)
        {
            _container = container;
        }

        #region ISynchronizationModeContextAware

        SyncContextMode ISynchronizationModeContextAware.CurrentSyncMode
        {
            get
            {
                return IsSynchronizationDisabled ? SyncContextMode.NoSync : SyncContextMode.Sync;
            }
        }

        void ISynchronizationModeContextAware.ChangeSynchronizationContext(SyncContextMode syncMode)
        {
            IsSynchronizationDisabled = syncMode == SyncContextMode.NoSync;
        }

        #endregion ISynchronizationModeContextAware

        #region ISynchronizationTransactionAware

        void ISynchronizationTransactionAware.SynchronizeTransaction(IEnumerable<Type> entityTypes, SynchronizationDirection synchronizationDirection)
        {
            // The transaction flag is cleared even when synchronization is disabled. In that case
            // the listed types are dropped rather than queued.
            IsTransaction = false;
            if (!IsSynchronizationDisabled)
            {
                foreach (var entityType in entityTypes)
                {
                    Synchronize(entityType, synchronizationDirection: synchronizationDirection);
                }
            }
        }

        #endregion ISynchronizationTransactionAware

        /// <summary>
        /// For a single entity, a missing synchronizer gives a failed result without any attempt.
        /// Otherwise the loop retries using the task's own Retries counter, then the callback runs
        /// and EntitySynchronizationFinished is published, whether the sync succeeded or failed.
        /// </summary>
        public async Task OnSynchronizationStarted(SynchronizationTask synchronizationTask)
        {
            switch (synchronizationTask.SynchronizationType)
            {
                case SynchronizationType.SyncOneEntity:
                    SynchronizationResult result = null;
                    var synchronizer = GetEntitySynchronizer(synchronizationTask.EntityType);
                    if (synchronizer != null)
                    {
                        synchronizationTask.StartSync();

                        bool completed = false;

                        while (!completed)
                        {
                            // No timestamp is passed, so DoSynchronization uses the stored
                            // per-user timestamp.
                            synchronizationTask.IsCompleted = await DoSynchronization(synchronizer,
                                synchronizationDirection: synchronizationTask.SynchronizationDirection);

                            completed = synchronizationTask.IsCompleted || ++synchronizationTask.Retries > MAX_RETRIES;

                            if (!completed)
                                await Task.Delay(TimeSpan.FromMilliseconds(1000 * synchronizationTask.Retries));
                        }

                        synchronizationTask.StopSync();
                        result = synchronizationTask.IsCompleted ? 
                                SynchronizationResult.FromSyncTask(synchronizationTask) : 
                                SynchronizationResult.FromSyncTaskAsFailed(synchronizationTask);
                    }
                    else
                    {
                        result = SynchronizationResult.FromSyncTaskAsFailed(synchronizationTask);
                    }

                    synchronizationTask.Callback?.Invoke(result);
                    _messenger.Publish(new EntitySynchronizationFinished(synchronizationTask.EntityType));
                    break;

                // The callback receives null here, and the task is marked completed even if some
                // synchronizers failed every attempt.
                case SynchronizationType.SyncAllEntities:
                    await SynchronizeAllEntities(synchronizationTask.Group);
                    synchronizationTask.Callback?.Invoke(null);
                    synchronizationTask.IsCompleted = true;
                    break;

                case SynchronizationType.ReSyncOneEntity:
                    // Local data for the type is removed before the resync, which then downloads
                    // from DateTime.MinValue as a first sync. Unlike SyncOneEntity, this branch
                    // publishes no EntitySynchronizationFinished message.
                    RemoveOneEntity(synchronizationTask.EntityType);
                    
                    SynchronizationResult reSyncResult = null;
                    synchronizer = GetEntitySynchronizer(synchronizationTask.EntityType);
                    if (synchronizer != null)
                    {
                        synchronizationTask.StartSync();

                        bool completed = false;

                        while (!completed)
                        {
                            synchronizationTask.IsCompleted = await DoSynchronization(synchronizer, DateTime.MinValue, synchronizationTask.SynchronizationDirection, true);

                            completed = synchronizationTask.IsCompleted || ++synchronizationTask.Retries > MAX_RETRIES;

                            if (!completed)
                                await Task.Delay(TimeSpan.FromMilliseconds(1000 * synchronizationTask.Retries));
                        }

                        synchronizationTask.StopSync();
                        reSyncResult = synchronizationTask.IsCompleted ? 
                                SynchronizationResult.FromSyncTask(synchronizationTask) : 
                                SynchronizationResult.FromSyncTaskAsFailed(synchronizationTask);
                    }
                    else
                    {
                        reSyncResult = SynchronizationResult.FromSyncTaskAsFailed(synchronizationTask);
                    }

                    synchronizationTask.Callback?.Invoke(reSyncResult);
                    break;
                case SynchronizationType.ReSyncAllEntities:
                    // Clears the metadata cache and every synchronizer's local data, then runs a
                    // full pass from DateTime.MinValue as a first sync.
                    _metadataCache.ClearCache();

                    RemoveAllNotAddedEntitiesFromRepository();
                    await SynchronizeAllEntities(null, DateTime.MinValue.ToUniversalTime(), true);
                    synchronizationTask.IsCompleted = true;
                    break;
            }
        }
        /// <summary>
        /// Returns without queuing while cleaning mode is on. Otherwise it copies the request's
        /// fields into a new task and hands it to the queue.
        /// </summary>
        public async void OnSynchronizationRequested(SynchronizationRequest request)
        {
            if (_cleanningSynchronizationQueue)
                return;

            var synchronizationTask = new SynchronizationTask(request.SynchronizationType)
            {
                Callback = request.Callback,
                EntityType = request.EntityType,
                Group = request.Group,
                SynchronizationDirection = request.SynchronizationDirection
            };

            _queue.PushSynchronization(synchronizationTask);
        }

        public void CleanSynchronizationQueue()
        {
            _cleanningSynchronizationQueue = true;
        }

        public void StopCleanSynchronizationQueue()
        {
            _cleanningSynchronizationQueue = false;
        }

        private async Task SynchronizeAllEntities(string group = null, DateTime? timestamp = null, bool isFirstSync = false)
        {
            // Another full pass is running, so this one polls every second until it finishes.
            while (IsSynchronizing)
                await Task.Delay(1000);

            if (!IsSynchronizing)
            {
                try
                {
                    IsSynchronizing = true;
                    /*
                     * Only invoke SynchronizationAllStarted if we're doing a full sync or an impersonation sync. 
                     */
                    if (String.IsNullOrEmpty(group) || group.Contains("impersonation"))
                        SynchronizationAllStarted();

                    // Autofac resolves every registered IEntitySynchronizer. A group filter keeps
                    // those whose Group contains the group string as a substring.
                    var syncs = _container.Resolve<IEnumerable<IEntitySynchronizer>>();
                    if (group != null)
                        syncs = syncs.Where(s => s.Group.Contains(group));

                    // The filtered sequence is lazy, so Count and the foreach each enumerate it.
                    // If the filter matches nothing, count is 0, the loop is skipped and progress
                    // stays at 0.
                    var count = syncs.Count();
                    double index = 0;
                    SetProgress(0);

                    foreach (var synchronizer in syncs)
                    {
                        bool completed = false;
                        int retries = 0;
                        var succeeded = false;

                        while (!completed)
                        {
                            succeeded = await DoSynchronization(synchronizer, timestamp, isFirstSync: isFirstSync);
                            completed = succeeded || ++retries > MAX_RETRIES;

                            if (!completed)
                                await Task.Delay(TimeSpan.FromMilliseconds(1000 * retries));
                        }

                        // With count 3, progress reports 33, 67 and 100, since Convert.ToInt32
                        // rounds 33.3 and 66.7. The failure flag reflects only the last attempt.
                        SetProgress(++index / count, !succeeded, synchronizer.EntityType.Name);
                    }

                    ++SynchronizationCounter;
                    SynchronizationFinished();
                    _messenger.Publish(new SynchronizationFinished(group));
                }
                finally
                {
                    // The flag is reset even when a synchronizer or event handler throws, so later
                    // passes are not left waiting forever.
                    IsSynchronizing = false;
                }
            }
        }

        /// <summary>
        /// Runs one synchronizer once. It returns true only when nothing failed. With no active
        /// user it returns true at once and does nothing. Any exception yields false, which the
        /// callers' loops treat as a failed attempt.
        /// </summary>
        private async Task<bool> DoSynchronization(IEntitySynchronizer synchronizer, DateTime? resyncTimestamp = null,
            SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default,
            bool isFirstSync = false)
        {
            try
            {
                var user = _secureManager.GetActiveUser();
                if (String.IsNullOrEmpty(user))
                {
                    return true;
                }

                // The time is captured before the call, so the saved timestamp is no later than
                // the start of this run.
                var now = _timeHandler.GetUTCDate();
                var timestamp = resyncTimestamp ?? _metadata.GetEntitySyncTimestamp(user, synchronizer.EntityType);

                var result = await synchronizer.Synchronize(AdjustTimestamp(timestamp), this, synchronizationDirection, isFirstSync);
                // The timestamp advances only when downloads succeeded and the run was not
                // push-only. Upload failures alone still advance it.
                if (!result.HasFailedDownloads && synchronizationDirection != SynchronizationDirection.PushSync)
                {
                    _metadata.SaveEntitySyncTimestamp(user, synchronizer.EntityType, now);
                    //Reset delta from server
                    _metadataCache.SetSavedCacheMetadata(synchronizer.EntityType);
                }

                // When the queue is empty, listeners are told, and cleaning mode ends so new
                // requests are accepted again.
                if (_queue.GetQueuedSyncs() == 0)
                {
                    SynchronizationQueueEmpty();
                    if (_cleanningSynchronizationQueue)
                    {
                        StopCleanSynchronizationQueue();
                    }
                }

                return !result.HasFailedUploads && !result.HasFailedDownloads;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Builds IEntitySynchronizer&lt;entityType&gt; and resolves it. Any resolution failure
        /// becomes null, which callers report as a failed sync.
        /// </summary>
        private IEntitySynchronizer GetEntitySynchronizer(Type entityType)
        {
            try
            {
                var syncType = typeof(IEntitySynchronizer<>).MakeGenericType(entityType);
                return _container.Resolve(syncType) as IEntitySynchronizer;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Converts a 0–1 fraction to a whole percentage before raising the event.
        /// </summary>
        private void SetProgress(double progress, bool lastSyncFailed = false, string entityType = "")
        {
            var state = new ProgressState(Convert.ToInt32(progress * 100), lastSyncFailed, entityType);
            SynchronizationProgress(state);
        }

        /// <summary>
        /// Example: a stored time of 12:00 becomes 11:50. A time within 10 minutes of
        /// DateTime.MinValue becomes DateTime.MinValue in UTC instead of underflowing. The metadata
        /// store's default, MinValue plus 365 days, is shifted back by 10 minutes.
        /// </summary>
        private DateTime AdjustTimestamp(DateTime timestamp)
        {
            if (DateTime.MinValue.Add(_offset) < timestamp)
                return timestamp.Add(-_offset);
            else
                return DateTime.MinValue.ToUniversalTime();
        }

        private void RemoveAllNotAddedEntitiesFromRepository()
        {
            // The resolved list is materialized before looping, and every registered synchronizer
            // clears its local data.
            foreach (var synchronizer in _container.Resolve<IEnumerable<IEntitySynchronizer>>().ToList())
            {
                synchronizer.RemoveAllLocally(false);
            }
        }

        private void RemoveOneEntity(Type entityType)
        {
            var synchronizer = GetEntitySynchronizer(entityType);
            synchronizer?.RemoveAllLocally(false);
        }

        /// <summary>
        /// Besides reporting, an empty queue also switches cleaning mode off.
        /// </summary>
        public bool IsSynchronizationQueueEmpty()
        {
            if (_queue.GetQueuedSyncs() == 0)
            {
                _cleanningSynchronizationQueue = false;
                return true;
            }

            return false;
        }
    }
}
