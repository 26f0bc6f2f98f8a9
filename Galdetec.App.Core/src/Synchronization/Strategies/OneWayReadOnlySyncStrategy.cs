/*
 * Applies server-side changes of one entity type to the local store and sends nothing back. Each
 * changed server entity is matched to a local row by its sync key and sorted into an insert list
 * or an update list. Both lists are then written in a single store session inside the
 * synchronizer's no-synchronization context. All work runs synchronously, so the returned task is
 * already complete. Any exception is reported to App Center as a new exception carrying only the
 * entity type and message, and the result then flags failed downloads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;
using Microsoft.AppCenter.Crashes;

namespace Galdetec.App.Core.Synchronization.Strategies
{
    public class OneWayReadOnlySyncStrategy : ISynchronizationStrategy
    {
        public async Task<SyncResult> Synchronize<TEntity>(SynchronizationEntityContext<TEntity> context)
            where TEntity : IDataEntity, new()
        {
            try
            {
                if (context.Server.HasPendingChanges)
                {
                    // New entities
                    var newDbEntities = new List<TEntity>();
                    // Updated entities
                    var updateDbEntities = new List<TEntity>();

                    foreach (var entity in context.Server.ChangedEntities)
                    {
                        EntityWrapper<TEntity> serverEntity = new EntityWrapper<TEntity>(entity);
                        TEntity localEntity = context.Store.GetEntityByKey<TEntity>(serverEntity.SyncKey);

                        if (localEntity == null)
                        {
                            // When the sync key is a different member from the primary key, the
                            // server's primary key value is reset to its default before the
                            // insert.
                            if (!EntityWrapper<TEntity>.SyncKeyName.Equals(EntityWrapper<TEntity>.PrimaryKeyName))
                            {
                                serverEntity.SetPrimaryKeyDefaultValue();
                            }

                            newDbEntities.Add(entity);
                        }
                        else
                        {
                            EntityWrapper<TEntity> localEntityWrapper = new EntityWrapper<TEntity>(localEntity);

                            // We don't need to do anything. Data didn't change
                            if (serverEntity.UpdatedAt == localEntityWrapper.UpdatedAt)
                            {
                                // Matching UpdatedAt values skip the entity, except when the
                                // wrapped entity's runtime type name is Profile, which is always
                                // rewritten.
                                if (!(localEntityWrapper.WrappedEntity.GetType().Name == "Profile"))
                                    continue;
                            }

                            // The local primary key is copied onto the server entity so that the
                            // update targets the existing row.
                            serverEntity.PrimaryKey = localEntityWrapper.PrimaryKey;
                            updateDbEntities.Add(entity);
                        }
                    }

                    using (context.Synchronizer.CreateNoSynchronizationContext())
                    {
                        using (var session = context.Store.OpenSession())
                        {
                            context.Repository.UpdateDatabaseEntities(newDbEntities, updateDbEntities);
                            session.Commit();
                        }
                    }
                }

                return await Task.FromResult(new SyncResult { HasFailedDownloads = false });
            }
            catch (Exception ex)
            {
                Crashes.TrackError(
                    new Exception(
                        $"File:{nameof(OneWayReadOnlySyncStrategy)}.cs Function:{nameof(Synchronize)} ModelType:{typeof(TEntity)} Exception.Message:{ex.Message}"));
            }

            return await Task.FromResult(new SyncResult { HasFailedDownloads = true });
        }
    }
}
