/*
 * Scope that records the synchronizer's sync mode at construction and restores it on Dispose, so a
 * using block can change the mode and have it reset afterwards.
 */
using System;

namespace Galdetec.App.Core.Synchronization
{
    public class SynchronizationModeContext : IDisposable
    {
        private SyncContextMode _previousSyncMode;
        private ISynchronizationModeContextAware _synchronizer;

        public SyncContextMode SyncMode => _synchronizer.CurrentSyncMode;

        public SynchronizationModeContext(ISynchronizationModeContextAware synchronizer)
        {
            _synchronizer = synchronizer;
            _previousSyncMode = synchronizer.CurrentSyncMode;
        }

        public void Dispose()
        {
            _synchronizer.ChangeSynchronizationContext(_previousSyncMode);
        }
    }
}
