/*
 * Holds the mutable state of one queued synchronization: what to sync, its callback, its retry
 * count and completion, and timing. The manager sets IsCompleted and Retries during its retry
 * loops and brackets the work with StartSync and StopSync, which use a Stopwatch to record the
 * duration.
 */
using System;
using System.Diagnostics;

namespace Galdetec.App.Core.Synchronization
{
    public class SynchronizationTask
    {
        private Stopwatch _timer;
        public bool IsCompleted { get; set; }
        public int Retries { get; set; }
        public Type EntityType { get; set; }
        public Action<SynchronizationResult> Callback { get; set; }
        public SynchronizationType SynchronizationType { get; private set; }
        public string Group { get; set; }
        public SynchronizationDirection SynchronizationDirection { get; set; }
        public DateTime SynchronizationRequested { get; private set; }
        public DateTime SynchronizationStarted { get; private set; }
        public TimeSpan SynchronizationDuration { get; private set; }

        public SynchronizationTask(SynchronizationType synchronizationType)
        {
            // Uses local time, as does SynchronizationStarted; the duration comes from the
            // Stopwatch, not from these values.
            SynchronizationRequested = DateTime.Now;
            SynchronizationDuration = TimeSpan.Zero;
            _timer = new Stopwatch();
            Retries = 0;
            SynchronizationType = synchronizationType;
        }

        /// <summary>
        /// A repeated call while the timer runs changes nothing, so the first start time is kept.
        /// </summary>
        public void StartSync()
        {
            if (!_timer.IsRunning)
            {
                SynchronizationStarted = DateTime.Now;
                _timer.Start();
            }
        }

        /// <summary>
        /// Calling it without a running timer leaves SynchronizationDuration at its last value,
        /// zero if never started.
        /// </summary>
        public void StopSync()
        {
            if (_timer.IsRunning)
            {
                _timer.Stop();
                SynchronizationDuration = _timer.Elapsed;
            }
        }
    }
}
