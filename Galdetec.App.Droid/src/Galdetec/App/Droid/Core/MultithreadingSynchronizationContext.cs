/*
 * Holds two per-thread flags, one that disables synchronization and one that marks a transaction.
 * Because the backing fields are static and ThreadStatic, every instance reads and writes the same
 * values for a given thread. Each new thread starts with both flags false.
 */
using System;

using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Droid.Core
{
    /// <summary>
    /// Setting a flag on one thread has no effect on what other threads read.
    /// </summary>
    public class MultithreadingSynchronizationContext : IMultithreadingSynchronizationContext
    {
        [ThreadStatic]
        private static bool _isSynchronizationDisabled;

        [ThreadStatic]
        private static bool _isTransaction;

        public bool IsSynchronizationDisabled
        {
            get { return _isSynchronizationDisabled; }
            set { _isSynchronizationDisabled = value; }
        }

        public bool IsTransaction
        {
            get { return _isTransaction; }
            set { _isTransaction = value; }
        }
    }
}
