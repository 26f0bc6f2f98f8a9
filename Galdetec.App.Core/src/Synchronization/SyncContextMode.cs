/*
 * Two modes for a synchronization context: Sync and NoSync.
 */
namespace Galdetec.App.Core.Synchronization
{
    public enum SyncContextMode
    {
        Sync,
        NoSync
    }
}
