namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// Lets a SynchronizationModeContext read the current mode and restore it.
    /// </summary>
    public interface ISynchronizationModeContextAware
    {
        SyncContextMode CurrentSyncMode { get; }

        void ChangeSynchronizationContext(SyncContextMode syncMode);
    }
}
