/*
 * Synchronizes one entity type in both directions. Server changes are matched by sync key against
 * pending local changes and stored rows, then sorted into insert and update lists, with conflicts
 * handed to the repository. Next, all pending local changes are offered for upload, and upload
 * outcomes are saved as sync states. The downloaded lists are written in one session, local
 * changes are marked unchanged, and removed rows are purged. The shared metadata cache lets server
 * versions already applied and saved be skipped. Any exception is reported to App Center and
 * yields a result flagged as failed downloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;
using Microsoft.AppCenter.Crashes;

namespace Galdetec.App.Core.Synchronization.Strategies
{
    public class TwoWaySyncStrategy : ISynchronizationStrategy
    {
        private readonly ISynchronizerMetadataCache _metadataCache;
        private readonly ISynchronizer _synchronizer;

        /// <summary>
        /// This synchronizer, not context.Synchronizer, supplies the no-synchronization context for
        /// the database write.
        /// </summary>
        public TwoWaySyncStrategy(ISynchronizerMetadataCache metadataCache, ISynchronizer synchronizer)
        {
            _metadataCache = metadataCache;
            _synchronizer = synchronizer;
        }

        public async Task<SyncResult> Synchronize<TEntity>(SynchronizationEntityContext<TEntity> context)
            where TEntity : IDataEntity, new()
        {
            try
            {
                // The first two lists hold server-derived rows to write locally;
                // entitiesToAddInServer holds every local change offered for upload.
                var newDbEntities = new List<TEntity>();
                var updateDbEntities = new List<TEntity>();
                var entitiesToAddInServer = new List<TEntity>();
// Same list object as context.Local.ChangedEntities, later handed to ReconcileDatabase to be
// marked unchanged.
var changedEntitiesCache = context.Local.ChangedEntities;

                if (context.Server.HasPendingChanges)
                {
                    foreach (var entity in context.Server.ChangedEntities)
                    {
                        
                        // Match entity (this step is generic for all entities)
                        TEntity existingEntity = default(TEntity);
                        var serverEntityWrapper = new EntityWrapper<TEntity>(entity);

                        // Entities without a sync key cannot be matched and are skipped, as are
                        // versions the cache reports as already applied and saved; neither kind is
                        // cached again.
                        if (serverEntityWrapper.SyncKey == null || _metadataCache.IsCached(entity))
                        {
                            continue;
                        }

                        // A pending local edit with the same sync key is a conflict. Local entries
                        // in Added or AddFailed state are excluded because they have no server
                        // counterpart yet, and null entries are ignored.
                        if (context.Local.HasPendingChanges)
                        {
                            existingEntity =  context.Local.ChangedEntities
                                .FirstOrDefault(e =>
                                {
                                    if (e == null)
                                        return false;

                                    var e2 = new EntityWrapper<TEntity>(e);
                                    if (e2.SyncState == SynchronizationState.Added ||
                                        e2.SyncState == SynchronizationState.AddFailed)
                                    {
                                        return false;
                                    }

                                    return serverEntityWrapper.SyncKey
                                        .Equals(e2.SyncKey);
                                });
                        }

                        // Conflict
                        if (existingEntity != null)
                        {
                            // The repository resolves the conflict using the run's direction. The
                            // server entity joins neither write list, while the local entity is
                            // still uploaded below with all local changes.
                            context.Repository.ResolveConflict(existingEntity, entity, context.SynchronizationDirection);
                        }
                        else
                        {
                            // Check if exists on database
                            existingEntity = context.Store.GetEntityByKey<TEntity>(serverEntityWrapper.SyncKey);

                            if (existingEntity != null)
                            {
                                EntityWrapper<TEntity> existingEntityWrapper = new EntityWrapper<TEntity>(existingEntity);

                                // An unchanged local row simply takes the server version, with the
                                // local primary key copied over so the write updates that row.
                                if (existingEntityWrapper.SyncState == SynchronizationState.Unchanged)
                                {
                                    // Just update entity
                                    serverEntityWrapper.PrimaryKey = existingEntityWrapper.PrimaryKey;
                                    updateDbEntities.Add(entity);
                                }
                                else
                                {
                                    // A local row in any state other than Unchanged is resolved by
                                    // the repository, and the local entity, not the server one, is
                                    // then written as the update.
                                    context.Repository.ResolveConflict(existingEntity, entity, context.SynchronizationDirection);
                                    updateDbEntities.Add(existingEntity);
                                }
                            }
                            else
                            {
                                // A new server entity has its primary key reset to the default
                                // when the sync key is a separate member, then is queued for
                                // insert.
                                if (!EntityWrapper<TEntity>.SyncKeyName.Equals(EntityWrapper<TEntity>.PrimaryKeyName))
                                {
                                    serverEntityWrapper.SetPrimaryKeyDefaultValue();
                                }

                                newDbEntities.Add(entity);
                            }
                        }

                        // Every handled entity is recorded, conflicts included. For a known key
                        // this clears SavedOnDevice, so IsCached stays false until
                        // SetSavedCacheMetadata marks the type saved.
                        _metadataCache.CacheMetadata(entity);
                    }
                }

                if (context.Local.HasPendingChanges)
                {
                    // Local changes of every state become upload candidates; UpdateServer decides
                    // which ones are sent.
                    entitiesToAddInServer.AddRange(context.Local.ChangedEntities);
                }

                // If the upload throws, the outer catch ends the run here, before any sync state
                // or downloaded row is written.
                var serverResults = await UpdateServer(context.Proxy, entitiesToAddInServer);

                var result = CreateResultFromServerResult(serverResults);

                // Modify local entities SyncState
                ModifySyncStatesInEntities(context.Store, serverResults.SucceededEntities, serverResults.FailedEntities);

                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    // UpdateDatabase returns false only when the batch write throws, so
                    // HasFailedDownloads is its negation.
                    result.HasFailedDownloads = !UpdateDatabase(context, updateDbEntities, newDbEntities, changedEntitiesCache);
                }

                // Added and updated entity info is filled in only when the result shows no failed
                // uploads; otherwise this method leaves both unset.
                if (!result.HasFailedUploads)
                {
                    result.AddedEntities = newDbEntities.Select(e => CreateEntityInfo(e)).ToList();
                    result.UpdatedEntities = updateDbEntities.Select(e => CreateEntityInfo(e)).ToList();
                }

                return result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(
                    new Exception(
                        $"File:{nameof(TwoWaySyncStrategy)}.cs Function:{nameof(Synchronize)} ModelType:{typeof(TEntity)} Exception.Message:{ex.Message}"));
            }

            // On exception the result is an empty SyncResult flagged as failed.
            return new SyncResult { HasFailedDownloads = true };
        }

        /// <summary>
        /// Sends the upload candidates in one proxy call: Added entities as new, and Updated ones
        /// as edits or, when IsRemoved is set, as deletions. Entities in any other state, AddFailed
        /// and UpdateFailed included, are not sent. The three sequences are lazy and are evaluated
        /// when the proxy enumerates them. An empty candidate list returns an empty ServerResults
        /// without calling the proxy.
        /// </summary>
        private async Task<ServerResults<TEntity>> UpdateServer<TEntity>(ISynchronizationEntityProxy<TEntity> proxy, List<TEntity> entities)
            where TEntity : IDataEntity, new()
        {
            if (entities.Any())
            {
                try
                {
                    var editions = entities.Where(e =>
                        {
                            if (e == null)
                                return false;

                            var wrapper = new EntityWrapper<TEntity>(e);
                            return wrapper.SyncState == SynchronizationState.Updated;
                        });

                    var updatedEntitiesToServer = editions.Where(e =>
                        {
                            if (e == null)
                                return false;

                            var wrapper = new EntityWrapper<TEntity>(e);
                            return !wrapper.IsRemoved;
                        });
                    
                    var deletedEntitiesToServer = editions.Where(e =>
                        {
                            if (e == null)
                                return false;

                            var wrapper = new EntityWrapper<TEntity>(e);
                            return wrapper.IsRemoved;
                        });
                    
                    var newEntitiesToServer = entities.Where(e =>
                        {
                            if (e == null)
                                return false;

                            var wrapper = new EntityWrapper<TEntity>(e);
                            return wrapper.SyncState == SynchronizationState.Added;
                        });

                    // Example: entities in states Added, Updated, Updated with IsRemoved, and
                    // Unchanged send one new, one edited and one deleted entity.
                    var result = await proxy.UpdateServerEntities(newEntitiesToServer, updatedEntitiesToServer, deletedEntitiesToServer);

                    return result;
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(
                        new Exception(
                            $"File:{nameof(TwoWaySyncStrategy)}.cs Function:{nameof(UpdateServer)} ModelType:{typeof(TEntity)} Exception.Message:{ex.Message}"));
                    // A failed upload is rethrown after logging, so no sync states change.
                    throw;
                }
            }

            return new ServerResults<TEntity>();
        }

        /// <summary>
        /// Writes the downloaded inserts and updates in one store session, then reconciles local
        /// changes. A write failure returns false and skips reconciliation, so local changes keep
        /// their states. With nothing to write, reconciliation still runs and true is returned.
        /// </summary>
        private bool UpdateDatabase<TEntity>(SynchronizationEntityContext<TEntity> context, IEnumerable<TEntity> updates, IEnumerable<TEntity> adds, IEnumerable<TEntity> localChangedEntities) where TEntity : IDataEntity, new()
        {
            var store = context.Store;
            var repository = context.Repository;

                // Check first if there changes
                if (adds.Any() || updates.Any())
                {
                    // Use database transaction to make update quicker
                    try
                    {
                        using (var session = store.OpenSession())
                        {
                            repository.UpdateDatabaseEntities(adds.ToList(), updates.ToList());
                            session.Commit();
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }

            ReconcileDatabase(store, localChangedEntities);

            return true;
        }

    /// <summary>
    /// Succeeded entities become Unchanged. Failed ones become AddFailed or UpdateFailed according
    /// to their Added or Updated state, and failed entities in other states keep their state but
    /// are still persisted. Each non-empty list is saved with one store call.
    /// </summary>
    private void ModifySyncStatesInEntities<TEntity>(ISynchronizationEntityStore store, List<TEntity> succeededEntities,
            List<TEntity> failedEntities) where TEntity : IDataEntity, new()
        {
            if (succeededEntities.Any())
            {
                foreach (var entity in succeededEntities)
                {
                    EntityWrapper<TEntity> wrappedEntity = new EntityWrapper<TEntity>(entity);
                    wrappedEntity.SyncState = SynchronizationState.Unchanged;
                }

                store.UpdateDatabaseEntities(succeededEntities);
            }

            if (failedEntities.Any())
            {
                foreach (var entity in failedEntities)
                {
                    EntityWrapper<TEntity> wrappedEntity = new EntityWrapper<TEntity>(entity);

                    if (wrappedEntity.SyncState == SynchronizationState.Added)
                    {
                        wrappedEntity.SyncState = SynchronizationState.AddFailed;
                    }
                    else if (wrappedEntity.SyncState == SynchronizationState.Updated)
                    {
                        wrappedEntity.SyncState = SynchronizationState.UpdateFailed;
                    }
                }

                store.UpdateDatabaseEntities(failedEntities);
            }
        }

        /// <summary>
        /// Marking the run's local changes unchanged and deleting removed entities of this type are
        /// committed together in one session.
        /// </summary>
        private void ReconcileDatabase<TEntity>(ISynchronizationEntityStore store, IEnumerable<TEntity> localChangedEntities) where TEntity : IDataEntity, new()
        {
            using (var session = store.OpenSession())
            {
                store.MarkAllEntitiesAsUnchanged(localChangedEntities);
                store.DeleteRemovedEntitiesFromDatabase<TEntity>();
                session.Commit();
            }
        }

        /// <summary>
        /// Lists every uploaded entity by primary key and type, succeeded ones as synchronized and
        /// failed ones as not. Example: two successes and one failure give three entries, two of
        /// them with IsSynchronized true.
        /// </summary>
        private SyncResult CreateResultFromServerResult<TEntity>(ServerResults<TEntity> serverResults) where TEntity : IDataEntity, new()
        {
            var result = new SyncResult();

            foreach (TEntity entity in serverResults.SucceededEntities)
            {
                EntityWrapper<TEntity> wrappedEntity = new EntityWrapper<TEntity>(entity);

                result.UploadedEntities.Add(new EntityInfo
                {
                    Id = wrappedEntity.PrimaryKey,
                    EntityType = typeof(TEntity),
                    IsSynchronized = true
                });
            }

            foreach (TEntity entity in serverResults.FailedEntities)
            {
                EntityWrapper<TEntity> wrappedEntity = new EntityWrapper<TEntity>(entity);

                result.UploadedEntities.Add(new EntityInfo
                {
                    Id = wrappedEntity.PrimaryKey,
                    EntityType = typeof(TEntity),
                    IsSynchronized = false
                });
            }

            return result;
        }

        /// <summary>
        /// Downloaded entities are always reported as synchronized and identified by primary key.
        /// </summary>
        private EntityInfo CreateEntityInfo<TEntity>(TEntity entity) where TEntity : IDataEntity, new()
        {
            EntityWrapper<TEntity> wrappedEntity = new EntityWrapper<TEntity>(entity);

            return new EntityInfo
            {
                Id = wrappedEntity.PrimaryKey,
                EntityType = typeof(TEntity),
                IsSynchronized = true
            };
        }
    }
}
