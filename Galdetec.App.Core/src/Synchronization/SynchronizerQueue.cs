/*
 * Runs queued synchronization tasks one at a time on a background loop, which the first push
 * starts and CancelPendingSynchronizations tears down. Pushes are serialized by a lock and drop a
 * pull sync that duplicates one already queued. The loop takes a task and drops it if a queued
 * full resync supersedes it. Otherwise it waits for network, hands the task to
 * SynchronizationStarted, and requeues it if it is not completed. A connectivity event cuts any
 * network wait short.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galdetec.App.Core.Connectivity;

namespace Galdetec.App.Core.Synchronization
{
    public class SynchronizerQueue : ISynchronizerQueue
    {
        private readonly IConnectivityManager _connectivity;
        private BlockingCollection<SynchronizationTask> _queue;
        private CancellationTokenSource _tokenSource;
        private CancellationTokenSource _connectivityTokenSource;
        private bool _initialized = false;
        private readonly object _lock = new object();

        /// <summary>
        /// The default handler returns a completed task, so the loop proceeds when nobody
        /// subscribes. With several subscribers, invoking the delegate yields only the last
        /// handler's task.
        /// </summary>
        public event Func<SynchronizationTask, Task> SynchronizationStarted = synchronizationTask => Task.FromResult(true);

        public SynchronizerQueue(IConnectivityManager connectivity)
        {
            _connectivity = connectivity;
            // Cancelling the current connectivity source wakes a loop that is waiting for network
            // as soon as the connection returns.
            _connectivity.ConnectivityChanged += state =>
            {
                if (state.IsConnected && _connectivityTokenSource != null)
                {
                    _connectivityTokenSource.Cancel();
                }
            };
        }

        /// <summary>
        /// Cancels the loop's token and disposes the queue, discarding queued tasks. Resetting
        /// _initialized makes the next push start a new queue and loop.
        /// </summary>
        public void CancelPendingSynchronizations()
        {
            lock (_lock)
            {
                if (_tokenSource != null)
                {
                    _tokenSource.Cancel();
                    _tokenSource.Dispose();
                    _tokenSource = null;
                }

                if (_queue != null)
                {
                    _queue.CompleteAdding();
                    _queue.Dispose();
                    _queue = null;
                }

                _initialized = false;
            }
        }

        public void PushSynchronization(SynchronizationTask synchronizationTask)
        {
            lock(_lock)
            {
                if (!_initialized)
                {
                    Initialize();
                    _initialized = true;
                }
                else
                {

                    // A pull sync is ignored when one with the same Group and EntityType is
                    // already waiting, while push syncs are never deduplicated. Right after
                    // initialization this check is skipped because the queue is empty.
                    if (synchronizationTask.SynchronizationDirection == SynchronizationDirection.PullSync &&
                        _queue.Any(syncTask => syncTask.SynchronizationDirection == SynchronizationDirection.PullSync &&
                        syncTask.Group == synchronizationTask.Group && syncTask.EntityType == synchronizationTask.EntityType))
                    {
                        return;
                    }
                }
                _queue.Add(synchronizationTask);
            }         
        }

        private void Initialize()
        {
            _queue = new BlockingCollection<SynchronizationTask>();
            _tokenSource = new CancellationTokenSource();

            CancellationToken token = _tokenSource.Token;
            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    SynchronizationTask synchronizationTask;
                    try
                    {
                        // Take blocks until a task arrives, and cancellation throws
                        // OperationCanceledException, which ends the loop.
                        synchronizationTask = _queue.Take(token);
                    }
                    catch (ArgumentNullException)
                    {
                        synchronizationTask = null;
                    }

                    token.ThrowIfCancellationRequested();

                    if (synchronizationTask != null)
                    {
                        if (CanIgnoreSync(synchronizationTask))
                        {
                            continue;
                        }

                        // The network is checked again after each wait, which lasts at most five
                        // minutes.
                        while (!_connectivity.IsNetworkAvailable && !token.IsCancellationRequested)
                        {
                            await WaitUntilConnectedAgainOrTimeout(TimeSpan.FromMinutes(5), token);
                        }

                        token.ThrowIfCancellationRequested();

                        await SynchronizationStarted(synchronizationTask);

                        // An incomplete task goes back to the end of the queue through
                        // PushSynchronization, so the lock and pull-sync deduplication apply to
                        // it.
                        if (!synchronizationTask.IsCompleted && !token.IsCancellationRequested)
                        {
                            PushSynchronization(synchronizationTask);
                        }

                        synchronizationTask = null;
                    }
                }
            }, token);
        }

        /// <summary>
        /// A SyncAllEntities task is dropped, not requeued, while a ReSyncAllEntities task is still
        /// waiting in the queue.
        /// </summary>
        private bool CanIgnoreSync(SynchronizationTask synchronizationTask)
        {
            if (synchronizationTask.SynchronizationType == SynchronizationType.SyncAllEntities)
            {
                return _queue.Any(x => x.SynchronizationType == SynchronizationType.ReSyncAllEntities);
            }

            return false;
        }

        /// <summary>
        /// Each wait gets a fresh connectivity source linked with the loop token, so the delay ends
        /// on timeout, reconnection or cancellation. Cancellation is swallowed, and the caller
        /// checks the network again.
        /// </summary>
        private async Task WaitUntilConnectedAgainOrTimeout(TimeSpan timeout, CancellationToken token)
        {
            try
            {
                _connectivityTokenSource = new CancellationTokenSource();
                CancellationTokenSource linkedEventAndTimeoutCancellationSource = CancellationTokenSource.CreateLinkedTokenSource(
                    _connectivityTokenSource.Token,
                    token);

                await Task.Delay(timeout, linkedEventAndTimeoutCancellationSource.Token);

                _connectivityTokenSource.Dispose();
                _connectivityTokenSource = null;
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns 0 before the first push and after cancellation, when no queue exists.
        /// </summary>
        public int GetQueuedSyncs()
        {
            if (_queue == null)
            {
                return 0;
            }
            return _queue.Count();
        }
    }
}
