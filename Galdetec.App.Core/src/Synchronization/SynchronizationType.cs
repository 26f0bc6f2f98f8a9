/*
 * Chooses between syncing or re-syncing one entity or all entities.
 */
namespace Galdetec.App.Core.Synchronization
{
    public enum SynchronizationType
    {
        SyncOneEntity,
        SyncAllEntities,
        ReSyncOneEntity,
        ReSyncAllEntities
    }
}
