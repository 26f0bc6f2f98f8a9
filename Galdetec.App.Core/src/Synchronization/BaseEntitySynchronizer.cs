/*
 * Base for a per-entity synchronizer that gathers local and server changes for TEntity and hands
 * them to a named strategy. The constructor gets the DI container through the host interface,
 * reads the SynchronizatonStrategyAttribute on the concrete class to pick the strategy and its
 * groups, then resolves the store and the mapper. Synchronize builds a
 * SynchronizationEntityContext in which this object is both proxy and repository, so the strategy
 * calls back into UpdateServerEntities, UpdateDatabaseEntities and ResolveConflict. Subclasses
 * override those along with the abstract server fetch. The Map and repository helpers use the
 * resolved AutoMapper instance to convert between TEntity and a DTO type.
 */
using Autofac;

using AutoMapper;

using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Synchronization.Strategies;

using Microsoft.AppCenter.Crashes;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// Provides a base implementation of IEntitySynchronizer for the entity that is flow two way: from and to server.
    /// </summary>
    public abstract class BaseEntitySynchronizer<TEntity> : IEntitySynchronizer<TEntity>, IEntitySynchronizer, ISynchronizationEntityProxy<TEntity>, ISynchronizationEntityRepository<TEntity>, IContainerHost where TEntity : IDataEntity, new()
    {
        /// <summary>
        /// Store used to read and delete local TEntity rows; resolved once in the constructor.
        /// </summary>
        private ISynchronizationEntityStore _store;
        /// <summary>
        /// Strategy resolved by the name given in the class attribute; it decides what to do with
        /// both change sets.
        /// </summary>
        private ISynchronizationStrategy _strategy;
        /// <summary>
        /// Assigned only through IContainerHost.SetContainer; every resolve in this class depends
        /// on it being set.
        /// </summary>
        private IContainer _container;
        protected IMapper _mapper;

        /// <summary>
        /// Resolved on each access rather than cached, so it reflects whatever the container
        /// returns at that moment.
        /// </summary>
        protected ISynchronizer Synchronizer => _container.Resolve<ISynchronizer>();

        public BaseEntitySynchronizer()
        {
            // Must come first, since the resolves below use _container, which this class assigns
            // only in SetContainer.
            Bootstrapper.InjectContainerToHost(this);

			SynchronizatonStrategyAttribute strategyAttribute = GetType().GetTypeInfo().GetCustomAttribute<SynchronizatonStrategyAttribute>();
            // A synchronizer class without the strategy attribute cannot be constructed.
            if (strategyAttribute == null)
            {
                throw new SynchronizationStrategyNotFoundException();
            }
            // An unregistered strategy name surfaces as the domain exception carrying that name,
            // instead of the Autofac exception.
            try
            {
                _strategy = _container.ResolveNamed<ISynchronizationStrategy>(strategyAttribute.StrategyName);
            }
            catch (Autofac.Core.Registration.ComponentNotRegisteredException)
            {
                throw new SynchronizationStrategyNotFoundException(strategyAttribute.StrategyName);
            }
            // Splits on commas with no trimming: "Main,Extra" gives ["Main", "Extra"], while
            // "Main, Extra" keeps the leading space in " Extra"; a null group yields an empty
            // list.
            Group = strategyAttribute.Group != null ? strategyAttribute.Group.Split(',').ToList() : new List<string>();

            _store = _container.Resolve<ISynchronizationEntityStore>();
            _mapper = _container.Resolve<IMapper>();
        }

        /// <summary>
        /// Gets the entity type to be synchronized.
        /// </summary>
        public Type EntityType => typeof(TEntity);

        /// <summary>
        /// Gets the synchronization group name.
        /// </summary>
        public List<string> Group { get; private set; }

        /// <summary>
        /// Synchronizes the specified timestamp.
        /// </summary>
        /// <returns>The synchronize.</returns>
        /// <param name="timestamp">Timestamp.</param>
        /// <param name="synchronizer">Synchronizer.</param>
        /// <param name="synchronizationDirection">Synchronization direction.</param>
        public async Task<SyncResult> Synchronize(DateTime timestamp, ISynchronizer synchronizer = null,
            SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default, bool isFirstSync = false)
        {
            SyncResult result;

            try
            {
                // Passing this object as proxy and repository lets the strategy push to the server
                // and write to the database through the overridable methods below.
                SynchronizationEntityContext<TEntity> syncContext = new SynchronizationEntityContext<TEntity>()
                {
                    Store = _store,
                    Proxy = this,
                    Repository = this,
                    Timestamp = timestamp,
                    SynchronizationDirection = synchronizationDirection,
                    Synchronizer = synchronizer
                };
                // PullSync skips reading local changes and PushSync skips the server fetch;
                // Default reads both sides.
                if (synchronizationDirection != SynchronizationDirection.PullSync)
                {
                    syncContext.Local.ChangedEntities = _store.GetChangedEntitiesFromDatabase<TEntity>(timestamp).ToList();
                }
                if (synchronizationDirection != SynchronizationDirection.PushSync)
                {
                    // isFirstSync is forwarded only to the server fetch.
                    syncContext.Server.ChangedEntities = (await GetChangedEntitiesFromServer(timestamp, isFirstSync)).ToList();
                }
                LogPreSyncSnapshot(syncContext);

                result = await _strategy.Synchronize(syncContext);
            }
            catch (Exception ex)
            {
                // Any failure, including one while reading local changes, is reported to App
                // Center and turned into a result flagged as a failed download rather than
                // rethrown, so callers must inspect the returned result.
                Crashes.TrackError(ex, new Dictionary<string, string>{ { "File:", "BaseEntitySynchronizer.cs"},
                                                                        { "Function:", "Synchronize"},
                                                                        { "ModelType:", typeof(TEntity).ToString()} });

                result = new SyncResult()
                {
                    HasFailedDownloads = true
                };
            }
            return result;
        }

        /// <summary>
        /// Removes the entities locally.
        /// </summary>
        /// <param name="checkUserId">If set to <c>true</c> check user identifier.</param>
        public void RemoveAllLocally(bool checkUserId = false)
        {
            _store.DeleteAllEntitiesFromDatabase<TEntity>(checkUserId);
        }

        /// <summary>
        /// Runs the same server query as a normal sync, always with isFirstSync false, without
        /// reading local data or running the strategy.
        /// </summary>
        public async Task<IEnumerable<TEntity>> GetPendingServerUpdates(DateTime timestamp)
        {
            return await GetChangedEntitiesFromServer(timestamp, false);
        }

        /// <summary>
        /// Explicit implementation, so the container can be set only through the IContainerHost
        /// interface.
        /// </summary>
        void IContainerHost.SetContainer(IContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Updates the server entities.
        /// </summary>
        /// <returns>The server entities.</returns>
        /// <param name="adds">Added entities.</param>
        /// <param name="updates">Updated entities.</param>
        /// <param name="deletes">Deleted entities.</param>
        public virtual async Task<ServerResults<TEntity>> UpdateServerEntities(IEnumerable<TEntity> adds, IEnumerable<TEntity> updates, IEnumerable<TEntity> deletes)
        {
            // Unless a subclass overrides this, callers get a completed task whose result is null.
            return await Task.FromResult<ServerResults<TEntity>>(null);
        }

        /// <summary>
        /// Updates the database entities.
        /// </summary>
        /// <param name="adds">Added entities.</param>
        /// <param name="updates">Updated entities.</param>
        public virtual void UpdateDatabaseEntities(List<TEntity> adds, List<TEntity> updates)
        {
        }

        /// <summary>
        /// Resolves the conflict entities.
        /// </summary>
        /// <param name="local">Local entity.</param>
        /// <param name="remote">Remote entity.</param>
        /// <param name="direction">Synchronization direction.</param>
        public virtual void ResolveConflict(TEntity local, TEntity remote, SynchronizationDirection direction)
        {
        }

        /// <summary>
        /// Gets the entities changed on the server after the specified stamp.
        /// </summary>
        /// <param name="timestamp">The timestamp.</param>
        /// <returns>A list of changes.</returns>
        public abstract Task<IEnumerable<TEntity>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync);

        /// <summary>
        /// Maps each entity to TDto and sends the batch to the repository. The DTOs the repository
        /// returns are mapped back into entities, and these replace the caller's lists through ref.
        /// An empty list leaves the repository untouched for that operation.
        /// </summary>
        protected void UpdateDatabaseEntitiesUsingRepository<TDto>(IRepository<TDto, TEntity> repository, ref List<TEntity> adds, ref List<TEntity> updates) where TDto : class
        {
            if (adds.Any())
            {
                adds = repository.Add(from c in adds select Map<TDto>(c)).Select(c=> Map<TDto>(c)).ToList();
            }
            if (updates.Any())
            {
                updates = repository.Update(from c in updates select Map<TDto>(c)).Select(c => Map<TDto>(c)).ToList();
            }
        }

        /// <summary>
        /// Resolves the repository from the container and writes the mapped DTOs. The repository's
        /// return values are discarded, so the passed entities are not updated from them.
        /// </summary>
        protected void UpdateDatabaseEntitiesUsingDefaultRepository<TDto>(IEnumerable<TEntity> adds, IEnumerable<TEntity> updates) where TDto : class
        {
            var repository = _container.Resolve<IRepository<TDto, TEntity>>();
            if (adds.Any())
            {
                repository.Add(from c in adds select Map<TDto>(c));
            }
            if (updates.Any())
            {
                repository.Update(from c in updates select Map<TDto>(c));
            }
        }

        /// <summary>
        /// Overridable per-pair mappings; the repository helpers above go through these, so
        /// overriding one also changes how repository data is converted.
        /// </summary>
        protected virtual TEntity Map<TDto>(TDto dto) where TDto : class
        {
            return _mapper.Map<TDto, TEntity>(dto);
        }


        protected virtual TDto Map<TDto>(TEntity entity) where TDto : class
        {
            return _mapper.Map<TEntity, TDto>(entity);
        }

        /// <summary>
        /// Logs the pre sync snapshot.
        /// </summary>
        /// <param name="context">Context.</param>
        private void LogPreSyncSnapshot(SynchronizationEntityContext<TEntity> context)
        {
            if (context.Local.HasPendingChanges)
            {
                foreach (TEntity local in context.Local.ChangedEntities)
                {
                    string localLogEntity = GetEntityInfo(local);
                }
            }
            if (context.Server.HasPendingChanges)
            {
                foreach (TEntity local in context.Server.ChangedEntities)
                {
                    string local_2LogEntity = GetEntityInfo(local);
                }
            }
        }

        /// <summary>
        /// Produces text such as "Primary Key (Id) = 5, Sync Key (Key) = …, UpdatedAt = …", using
        /// the property names the wrapper found by reflection.
        /// </summary>
        private string GetEntityInfo(TEntity entity)
        {
            EntityWrapper<TEntity> wrapper = new EntityWrapper<TEntity>(entity);
            return $"Primary Key ({EntityWrapper<TEntity>.PrimaryKeyName}) = {wrapper.PrimaryKey}, Sync Key ({EntityWrapper<TEntity>.SyncKeyName}) = {wrapper.SyncKey}, UpdatedAt = {wrapper.UpdatedAt}";
        }

	    /// <summary>
	    /// Does nothing before the container is set or when no notifier resolves. The notifier is
	    /// resolved again on the main thread. A null title becomes the upper-cased type name, so
	    /// Info gives "INFO", and the toast lasts 2.5 seconds.
	    /// </summary>
	    public void Toast(string message, ToastNotificationType type = ToastNotificationType.Info, string title = null)
	    {
	        if (_container != null && _container.Resolve<IToastNotifier>() != null)
            {
                Device.BeginInvokeOnMainThread(
                    () =>
                    {
                        _container.Resolve<IToastNotifier>().Notify(type, title ?? type.ToString().ToUpper(), message, TimeSpan.FromSeconds(2.5));
                    });
            }
        }
    }
}
