/*
 * Reads and writes an entity's key, timestamp, removal and sync-state properties through
 * reflection, locating each property once per entity type. The static constructor finds the sync
 * key, primary key, profile key, UpdatedAt and IsRemoved properties and fails type initialization
 * if any of them is missing. The Guid and SyncState properties are found lazily the first time
 * they are needed. The PropertyInfo fields are static, so all wrappers for the same TEntity share
 * them, and each instance holds only the entity it reads and writes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Galdetec.App.Core.Synchronization.Strategies;
using SQLite;

using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// A helper wrapper for data entities that implements some property value getters and setters using reflection.
    /// </summary>
    /// <exception cref="KeyNotFoundException">KeyNotFoundException is the required attributes are not defined in the entity.</exception>
    public class EntityWrapper<TEntity> where TEntity : IDataEntity, new()
    {
        /// <summary>
        /// Static per closed generic type, so EntityWrapper&lt;A&gt; and EntityWrapper&lt;B&gt;
        /// keep separate lookups.
        /// </summary>
        private static PropertyInfo _syncKey;
        private static PropertyInfo _primaryKey;
        /// <summary>
        /// Stays null until a Guid member is first used, so entities without a Guid key still pass
        /// the static checks.
        /// </summary>
        private static PropertyInfo _guidKey;
        private static PropertyInfo _profileKey;
        private static PropertyInfo _updatedAt;
        private static PropertyInfo _isRemoved;
        /// <summary>
        /// Also found lazily, so only callers of the SyncState members need the entity to have such
        /// a property.
        /// </summary>
        private static PropertyInfo _syncState;

        private readonly TEntity _entity;

        /// <summary>
        /// Gets the wrapped entity.
        /// </summary>
        /// <value>The entity.</value>
        public TEntity WrappedEntity => _entity;

        /// <summary>
        /// These name getters rely on the static constructor having set the field; the Guid and
        /// SyncState names run their lazy lookup first.
        /// </summary>
        public static string SyncKeyName => _syncKey.Name;

        public static string PrimaryKeyName => _primaryKey.Name;

        public static string GuidKeyName
        {
            get
            {
                EvalutateGuidKeyProperty();
                return _guidKey.Name;
            }
        }

        public static string ProfileKeyName => _profileKey.Name;

        public static string UpdatedAtName => _updatedAt.Name;

        public static string IsRemovedName => _isRemoved.Name;

        public static string SyncStateName
        {
            get
            {
                EvalutateSyncStateProperty();
                return _syncState.Name;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Galdetec.App.Core.Synchronization.EntityWrapper`1"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public EntityWrapper(TEntity entity)
        {
            _entity = entity;
        }

        /// <summary>
        /// Runs once per TEntity, on first use of the type. A KeyNotFoundException thrown here
        /// reaches callers wrapped in a TypeInitializationException, and by language rules the type
        /// then stays unusable for the rest of the process.
        /// </summary>
        static EntityWrapper()
        {
            PropertyInfo property = null;

            // The name-based lookup comes first. The attribute loop below runs afterwards and
            // overwrites it, so a decorated property wins over one that is merely named UpdatedAt
            // or IsRemoved.
            property = typeof(TEntity).GetRuntimeProperty("UpdatedAt");
            if (property != null && property.PropertyType == typeof(DateTime))
            {
                _updatedAt = property;
            }

            property = typeof(TEntity).GetRuntimeProperty("IsRemoved");
            if (property != null && property.PropertyType == typeof(Boolean))
            {
                _isRemoved = property;
            }

            // If several properties carry the same attribute, the last one enumerated is kept. The
            // sync key and primary key accept any property type, while UpdatedAt must be DateTime,
            // IsRemoved bool and the profile key Int32.
            foreach (var pi in typeof(TEntity).GetRuntimeProperties())
            {
                if (pi.GetCustomAttribute<SynchronizationKeyAttribute>() != null)
                {
                    _syncKey = pi;
                }
                // This is the SQLite PrimaryKeyAttribute, so the local table's key column is the
                // one used.
                if (pi.GetCustomAttribute<PrimaryKeyAttribute>() != null)
                {
                    _primaryKey = pi;
                }
                if (pi.GetCustomAttribute<UpdatedAtAttribute>() != null && pi.PropertyType == typeof(DateTime))
                {
                    _updatedAt = pi;
                }
                if (pi.GetCustomAttribute<IsRemovedAttribute>() != null && pi.PropertyType == typeof(bool))
                {
                    _isRemoved = pi;
                }
                if (pi.GetCustomAttribute<ProfileKeyAttribute>() != null && pi.PropertyType == typeof(Int32))
                {
                    _profileKey = pi;
                }
            }

            // Checked only after the loop, so every required property has had a chance to match;
            // the first missing one, in this order, is reported.
            if (_syncKey == null)
            {
                throw new KeyNotFoundException("The sync key attribute ('SynchronizationKeyAttribute') is not found in the entity.");
            }
            if (_profileKey == null)
            {
                throw new KeyNotFoundException("The profile key attribute ('ProfileKeyAttribute') of Int32 type is not found in the entity.");
            }
            if (_primaryKey == null)
            {
                throw new KeyNotFoundException("The primary key attribute ('PrimaryKeyAttribute') is not found in the entity.");
            }
            if (_updatedAt == null)
            {
                throw new KeyNotFoundException("A property named 'UpdatedAt' or decorated with 'UpdatedAtAttribute' (of DateTime type) is not found in the entity.");
            }
            if (_isRemoved == null)
            {
                throw new KeyNotFoundException("A property named 'IsRemoved' or decorated with 'IsRemovedAttribute' (of Boolean type) is not found in the entity.");
            }
        }

        /// <summary>
        /// Sets the primary key to the default value.
        /// </summary>
        public void SetPrimaryKeyDefaultValue()
        {
            _primaryKey.SetValue(_entity, null);
        }

        /// <summary>
        /// Sets the sync key to the default value.
        /// </summary>
        public void SetSyncKeyDefaultValue()
        {
            _syncKey.SetValue(_entity, null);
        }

        /// <summary>
        /// Gets or sets the primary key.
        /// </summary>
        /// <value>The primary key.</value>
        public object PrimaryKey
        {
            get
            {
                return _primaryKey.GetValue(_entity);
            }
            set
            {
                _primaryKey.SetValue(_entity, value);
            }
        }

        /// <summary>
        /// Gets or sets the sync key.
        /// </summary>
        /// <value>The sync key.</value>
        public object SyncKey
        {
            get
            {
                return _syncKey.GetValue(_entity);
            }
            set
            {
                _syncKey.SetValue(_entity, value);
            }
        }

        /// <summary>
        /// Gets or sets the profile key.
        /// </summary>
        /// <value>The profile sync key.</value>
        public object ProfileKey
        {
            get
            {
                return _profileKey.GetValue(_entity);
            }
            set
            {
                _profileKey.SetValue(_entity, value);
            }
        }

        /// <summary>
        /// Gets or sets the updated at.
        /// </summary>
        /// <value>The updated at.</value>
        public DateTime UpdatedAt
        {
            get
            {
                // Convert.ToDateTime turns the boxed value back into a DateTime; the static
                // constructor has already ensured that the property is a DateTime.
                return Convert.ToDateTime(_updatedAt.GetValue(_entity));
            }
            set
            {
                _updatedAt.SetValue(_entity, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating is removed.
        /// </summary>
        /// <value><c>true</c> if is removed; otherwise, <c>false</c>.</value>
        public bool IsRemoved
        {
            get
            {
                return Convert.ToBoolean(_isRemoved.GetValue(_entity));
            }
            set
            {
                _isRemoved.SetValue(_entity, value);
            }
        }

        /// <summary>
        /// Gets the property decorated with the <see cref="Galdetec.App.Core.Infrastructure.SyncStateAttribute" />, as SynchronizationState.
        /// </summary>
        /// <value>The state.</value>
        public SynchronizationState SyncState
        {
            get
            {
                EvalutateSyncStateProperty();
                // Enum.ToObject turns the boxed property value into the enum. The lookup above
                // throws KeyNotFoundException if the entity has no such property.
                return (SynchronizationState)Enum.ToObject(typeof(SynchronizationState), _syncState.GetValue(_entity));
            }
            set
            {
                EvalutateSyncStateProperty();
                _syncState.SetValue(_entity, value);
            }
        }

		/// <summary>
		/// Gets the Guid key.
		/// </summary>
		/// <value>The Guid key.</value>
		public Guid GuidKey
		{
			get
			{
				EvalutateGuidKeyProperty();
				// The property is known to be a Guid, so ChangeType hands back the boxed Guid,
				// which is then unboxed.
				return (Guid)Convert.ChangeType(_guidKey.GetValue(_entity), typeof(Guid));
			}
			set
			{
				EvalutateGuidKeyProperty();
				_guidKey.SetValue(_entity, value);
			}
		}

		/// <summary>
		/// The lookup repeats on every call until it succeeds. A property named SyncState of type
		/// SynchronizationState is preferred. Otherwise any property of that type marked
		/// SyncStateAttribute is used, and the last match wins. While no property matches, every
		/// use of the members throws again.
		/// </summary>
		private static void EvalutateSyncStateProperty()
        {
            if (_syncState == null)
            {
                PropertyInfo property = null;

                property = typeof(TEntity).GetRuntimeProperty("SyncState");
                if (property != null && property.PropertyType == typeof(SynchronizationState))
                {
                    _syncState = property;
                }
                if (_syncState == null)
                {
                    foreach (var pi in typeof(TEntity).GetRuntimeProperties())
                    {
                        if (pi.GetCustomAttribute<SyncStateAttribute>() != null && pi.PropertyType == typeof(SynchronizationState))
                        {
                            _syncState = pi;
                        }
                    }
                }
                if (_syncState == null)
                {
                    throw new KeyNotFoundException("A property named 'SyncState' or decorated with 'SyncStateAttribute' (of SynchronizationState type) is not found in the entity.");
                }
            }
        }

		/// <summary>
		/// Same pattern as the sync-state lookup: a property named Guid is preferred over one
		/// marked GuidKeyAttribute, and both must be of type Guid.
		/// </summary>
		private static void EvalutateGuidKeyProperty()
		{
			if (_guidKey == null)
			{
				PropertyInfo property = null;

				property = typeof(TEntity).GetRuntimeProperty("Guid");
				if (property != null && property.PropertyType == typeof(Guid))
				{
					_guidKey = property;
				}
				if (_guidKey == null)
				{
                    foreach (var pi in typeof(TEntity).GetRuntimeProperties())
					{
						if (pi.GetCustomAttribute<GuidKeyAttribute>() != null && pi.PropertyType == typeof(Guid))
						{
							_guidKey = pi;
						}
					}
				}
				if (_guidKey == null)
				{
					throw new KeyNotFoundException("A property named 'Guid' or decorated with 'GuidKeyAttribute' (of Guid type) is not found in the entity.");
				}
			}
		}
    }
}
