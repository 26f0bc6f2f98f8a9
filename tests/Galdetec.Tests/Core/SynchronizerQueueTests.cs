/*
 * Checks how SynchronizerQueue behaves while there is no network. The test cuts NetworkAccess,
 * pushes jobs, and records each job the queue passes to SynchronizationStarted. The queue's loop
 * takes the first pushed job at once, so only the jobs pushed after it count as queued, and of two
 * identical pulls only one is kept. Restoring Internet access lets the loop run all three jobs in
 * push order. The finally block restores access even when an assertion fails, because
 * NetworkAccess is set through the type and so is shared with every other test.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Synchronization;
using Xamarin.Essentials;
using Xunit;

namespace Galdetec.Tests.Core
{
    public class SynchronizerQueueTests
    {
        [Fact]
        public async Task OfflineQueueDropsARepeatedPullAndRunsTheRestOnceConnected()
        {
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                var queue = new SynchronizerQueue(new ConnectivityManager());
                var started = new List<string>();
                var allDone = new TaskCompletionSource<bool>();
                // The handler marks each task completed and returns a finished task, so every job
                // ends as soon as it has been recorded.
                queue.SynchronizationStarted += task =>
                {
                    task.IsCompleted = true;
                    // The handler and the test's reads of started can run on different threads, so
                    // additions are made under a lock; the third addition completes allDone.
                    lock (started)
                    {
                        started.Add(task.SynchronizationType + ":" + task.Group);
                        if (started.Count == 3)
                        {
                            allDone.TrySetResult(true);
                        }
                    }
                    return Task.CompletedTask;
                };

                queue.PushSynchronization(Pull("master"));
                // The loop has taken the first job and waits for the network.
                var waitSource = typeof(SynchronizerQueue).GetField("_connectivityTokenSource", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // A non-null private _connectivityTokenSource shows the loop is holding the first
                // job and waiting for connectivity. WaitUntil gives up after its rounds without
                // failing.
                await WaitUntil(() => waitSource.GetValue(queue) != null);
                queue.PushSynchronization(Pull("expense"));
                queue.PushSynchronization(Pull("expense"));
                queue.PushSynchronization(new SynchronizationTask(SynchronizationType.SyncAllEntities) { Group = "all", SynchronizationDirection = SynchronizationDirection.Default });
                // Two, not four: master is already held by the loop, and the second expense pull
                // is dropped as a duplicate of the first, which leaves expense and all.
                Assert.Equal(2, queue.GetQueuedSyncs());
                Assert.Empty(started);

                Connectivity.NetworkAccess = NetworkAccess.Internet;

                // Waits at most 30 seconds. On a timeout WhenAny returns the delay task, so the
                // assertion fails instead of hanging.
                Assert.True(await Task.WhenAny(allDone.Task, Task.Delay(30000)) == allDone.Task);
                // The loop first finishes the job it was holding, then drains the rest in the
                // order they were pushed.
                Assert.Equal(new[] { "SyncOneEntity:master", "SyncOneEntity:expense", "SyncAllEntities:all" }, started);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        private static SynchronizationTask Pull(string group)
        {
            return new SynchronizationTask(SynchronizationType.SyncOneEntity) { Group = group, EntityType = typeof(string), SynchronizationDirection = SynchronizationDirection.PullSync };
        }

        /// <summary>
        /// Polls every 20 ms for up to 500 rounds, about 10 seconds, and returns silently on
        /// timeout, leaving the caller's assertions to catch it.
        /// </summary>
        private static async Task WaitUntil(System.Func<bool> condition)
        {
            for (var i = 0; i < 500 && !condition(); i++)
            {
                await Task.Delay(20);
            }
        }
    }
}
