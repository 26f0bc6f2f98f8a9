/*
 * Reads and writes synchronizable entity rows in the local SQLite database, always limited to the
 * active user's profile. Table names come from the entity type name, and column names come from
 * EntityWrapper. Both are spliced in with string.Format, and most compared values are passed as ?
 * parameters. Every database call runs under the shared Locker.Object lock. Callers can group
 * several calls into one transaction through OpenSession.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using SQLite;

namespace Galdetec.App.Core.Synchronization
{
    public class SynchronizationEntityStore : ISynchronizationEntityStore
    {
        private readonly SQLiteConnection _context;
        private readonly ISecureManager _secureManager;
        private readonly ISynchronizer _synchronizer;

        public SynchronizationEntityStore(IDatabase context, ISecureManager secureManager, ISynchronizer synchronizer)
        {
            _context = context.Connection;
            _secureManager = secureManager;
            _synchronizer = synchronizer;
        }

        /// <summary>
        /// Returns a session bound to this store's connection; it must be disposed to commit or
        /// roll back the transaction it opens.
        /// </summary>
        public IStoreSession OpenSession()
        {
            return new StoreSession(_context);
        }

        /// <summary>
        /// Selects the profile's rows whose sync state is neither the literal 20 nor Unchanged.
        /// Unchanged is bound as the ? parameter. For a type named Expense and profile 5, the text
        /// becomes "select * from Expense where &lt;profile col&gt; = 5 and &lt;state col&gt; != 20
        /// and &lt;state col&gt; != ?".
        /// </summary>
        public List<TEntity> GetChangedEntitiesFromDatabase<TEntity>(DateTime timestamp) where TEntity : IDataEntity, new()
        {
            const string query = "select * from {0} " +
                                 "where {1} = {2} " +
                                 "and {3} != {4} " +
                                 "and {3} != ?";
            string entityTable = typeof(TEntity).Name;
            var sql = string.Format(query, entityTable, EntityWrapper<TEntity>.ProfileKeyName, GetIdProfile(),
                EntityWrapper<TEntity>.SyncStateName, 20);

            lock(Locker.Object)
                return _context.Query<TEntity>(sql, (int) SynchronizationState.Unchanged);
        }

        public void UpdateDatabaseEntities<TEntity>(IEnumerable<TEntity> entities) where TEntity : IDataEntity, new()
        {
            // An empty sequence skips both the lock and the update call. A lazily built sequence
            // is enumerated once here and again by UpdateAll.
            if (entities.Any())
                lock(Locker.Object)
                    _context.UpdateAll(entities);
        }

        /// <summary>
        /// Looks up one row of the active profile by its sync key, which is bound as the ?
        /// parameter. In sqlite-net, FindWithQuery returns the type's default value when no row
        /// matches.
        /// </summary>
        public TEntity GetEntityByKey<TEntity>(object key) where TEntity : IDataEntity, new()
        {
            const string query = "select * from {0} " +
                                 "where {1} = {2} " +
                                 "and {3} = ?";
            string entityTable = typeof(TEntity).Name;
            var sql = string.Format(query, entityTable, EntityWrapper<TEntity>.ProfileKeyName, GetIdProfile(), EntityWrapper<TEntity>.SyncKeyName);

            lock(Locker.Object)
                return _context.FindWithQuery<TEntity>(sql, key);
        }

        public void AddEntitiesToDatabase<TEntity>(IEnumerable<TEntity> entities) where TEntity : IDataEntity, new()
        {
            if (entities.Any())
            {
                // The profile id is read once, so every inserted row gets the same owner even if
                // the active user changes mid-loop.
                int idProfile = GetIdProfile();

                foreach (var entity in entities)
                {
                    // Each entity is given the active profile key and the Unchanged state through
                    // EntityWrapper before InsertAll writes the batch.
                    new EntityWrapper<TEntity>(entity).ProfileKey = idProfile;
                    new EntityWrapper<TEntity>(entity).SyncState = SynchronizationState.Unchanged;
                }

                lock (Locker.Object)
                    _context.InsertAll(entities);
            }
        }

        /// <summary>
        /// Removes only rows that are already in sync (Unchanged) and whose removed flag equals the
        /// bound value true. Rows with pending local changes are kept.
        /// </summary>
        public void DeleteRemovedEntitiesFromDatabase<TEntity>() where TEntity : IDataEntity, new()
        {
            const string query = "delete from {0} " +
                                 "where {1} = {2} " +
                                 "and {3} = {4} " +
                                 "and {5} = ?";

            string entityTable = typeof(TEntity).Name;
            var sql = string.Format(query, entityTable, EntityWrapper<TEntity>.ProfileKeyName, GetIdProfile(),
                EntityWrapper<TEntity>.SyncStateName, (int) SynchronizationState.Unchanged, EntityWrapper<TEntity>.IsRemovedName);

            lock (Locker.Object)
                _context.Execute(sql, true);
        }

        /// <summary>
        /// Resets to Unchanged every row of the profile whose state value is below 10. Rows at 10
        /// or above, including the 20 excluded by GetChangedEntitiesFromDatabase, keep their state.
        /// </summary>
        public void MarkAllEntitiesAsUnchanged<TEntity>() where TEntity : IDataEntity, new()
        {
            const string query = "update {0} set {1} = {2} " +
                                 "where {3} = {4} " +
                                 "and {5} < {6}";
            string entityTable = typeof(TEntity).Name;
            var sql = string.Format(query, entityTable, EntityWrapper<TEntity>.SyncStateName, (int) SynchronizationState.Unchanged,
                 EntityWrapper<TEntity>.ProfileKeyName, GetIdProfile()
                ,EntityWrapper<TEntity>.SyncStateName, 10);

            lock (Locker.Object)
                _context.Execute(sql);
        }

        public void MarkAllEntitiesAsUnchanged<TEntity>(IEnumerable<TEntity> changes) where TEntity : IDataEntity, new()
        {
            // A null or empty set does nothing, which also avoids building an empty "in ()"
            // clause.
            if (changes != null && changes.Any())
            {
                var keys = changes.Select(entity => new EntityWrapper<TEntity>(entity).PrimaryKey).ToArray();
                // One placeholder per key, for example three entities give "?,?,?", and the keys
                // array fills them in order.
                var ids = string.Join(",", keys.Select(_ => "?"));
                
                const string query = "update {0} set {1} = {2} " +
                                     "where {3} = {4} " +
                                     "and {5} < {6} " +
                                     "and {7} in ({8})";
                string entityTable = typeof(TEntity).Name;
                var sql = string.Format(query, entityTable, EntityWrapper<TEntity>.SyncStateName, (int) SynchronizationState.Unchanged,
                     EntityWrapper<TEntity>.ProfileKeyName, GetIdProfile()
                    ,EntityWrapper<TEntity>.SyncStateName, 10
                    ,EntityWrapper<TEntity>.PrimaryKeyName, ids);
                lock (Locker.Object)
                {
                    _context.Execute(sql, keys);
                }
            }
        }

        /// <summary>
        /// Writes the wrapper's current SyncState into the row with the entity's primary key. The
        /// state is inlined into the SQL as an integer, while the key is bound.
        /// </summary>
        public void UpdateEntitySyncState<TEntity>(TEntity entity) where TEntity : IDataEntity, new()
        {
            var wrapper = new EntityWrapper<TEntity>(entity);

            const string query = "update {0} set {1} = {2} " +
                                 "where {3} = {4} " +
                                 "and {5} = ?";

            string entityTable = typeof(TEntity).Name;
            var sql = string.Format(query, entityTable, EntityWrapper<TEntity>.SyncStateName, (int) wrapper.SyncState,
                EntityWrapper<TEntity>.ProfileKeyName, GetIdProfile(), EntityWrapper<TEntity>.PrimaryKeyName);

            lock (Locker.Object)
                _context.Execute(sql, wrapper.PrimaryKey);
        }

        /// <summary>
        /// Deletes the profile's rows unless Persist is set. For Category and PaymentType it also
        /// requires UserId = 0. For Expense it keeps rows whose State is 1 or 2. Other types get
        /// only the base filter.
        /// </summary>
        public void DeleteAllEntitiesFromDatabase<TEntity>(bool checkUserId) where TEntity : IDataEntity, new()
        {
            const string query = "delete from {0} " +
                                 "where {1} = {2} and (Persist is null or Persist = 0)";

            string entityTable = typeof(TEntity).Name;
            string sql = string.Format(query, entityTable, EntityWrapper<TEntity>.ProfileKeyName, GetIdProfile());

            if (typeof(TEntity).Name == "Category" || typeof(TEntity).Name == "PaymentType")
                sql = $"{sql} and UserId = 0";
            if (typeof(TEntity).Name == "Expense")
                sql = $"{sql} and State != 1 and State != 2";

            lock (Locker.Object)
                _context.Execute(sql);
        }

        /// <summary>
        /// Read on every call, so each query follows whichever user is active at that moment.
        /// </summary>
        private int GetIdProfile()
        {
            return _secureManager.GetActiveUserId();
        }
    }
}
