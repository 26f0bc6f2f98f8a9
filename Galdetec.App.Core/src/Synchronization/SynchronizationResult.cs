using System;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// Synchronization result.
    /// </summary>
    public class SynchronizationResult
    {
        /// <summary>
        /// Gets or sets a value indicating a result request was successful.
        /// </summary>
        /// <value><c>true</c> if success; otherwise, <c>false</c>.</value>
        public bool Succeeded { get; set; }

        /// <summary>
        /// Gets or sets the type of the entity synchronized.
        /// </summary>
        /// <value>The type of the entity.</value>
        public Type EntityType { get; set; }

        /// <summary>
        /// Gets or sets the number of synchronization retries.
        /// </summary>
        /// <value>The retries.</value>
        public int Retries { get; set; }

        /// <summary>
        /// Gets or sets the synchronization request date.
        /// </summary>
        /// <value>The synchronization request date.</value>
        public DateTime SynchronizationRequested { get; set; }

        /// <summary>
        /// Gets or sets when the synchronization started.
        /// </summary>
        /// <value>The synchronization started.</value>
        public DateTime SynchronizationStarted { get; set; }

        /// <summary>
        /// Gets or sets the duration of the synchronization.
        /// </summary>
        /// <value>The synchronization duration.</value>
        public TimeSpan SynchronizationDuration { get; set; }

        /// <summary>
        /// Creates a SyncryonizationResult from task.
        /// </summary>
        /// <returns>The sybc task.</returns>
        /// <param name="task">Task.</param>
        public static SynchronizationResult FromSyncTask(SynchronizationTask task)
        {
            SynchronizationResult result = new SynchronizationResult()
            {
                SynchronizationRequested = task.SynchronizationRequested,
                SynchronizationStarted = task.SynchronizationStarted,
                SynchronizationDuration = task.SynchronizationDuration,
                EntityType = task.EntityType,
                Retries = task.Retries,
                Succeeded = task.Retries < 3
            };
            return result;
        }

        /// <summary>
        /// Used when the task failed outright, whatever its retry count.
        /// </summary>
        public static SynchronizationResult FromSyncTaskAsFailed(SynchronizationTask task)
        {
            SynchronizationResult result = new SynchronizationResult()
            {
                SynchronizationRequested = task.SynchronizationRequested,
                SynchronizationStarted = task.SynchronizationStarted,
                SynchronizationDuration = task.SynchronizationDuration,
                EntityType = task.EntityType,
                Retries = task.Retries,
                Succeeded = false
            };
            return result;
        }
    }
}
