/*
 * Base for repositories whose write hooks never mark rows as pending: each add and update hook
 * stamps the row's update time, owning profile key and a Synchronized state through EntityWrapper.
 * The owner is the active user from ISecureManager, except in Profile repositories, where each row
 * keeps its own IdMaster. BaseSynchronizableRepository derives from this class and replaces these
 * hooks with pending-state logic.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.Core;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Entities;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Helpers;

namespace Galdetec.App.Data.Repositories
{
    public abstract class BaseOneWaySynchronizableRepository<TDto, TEntity> : Repository<TDto, TEntity>
        where TDto : class
        where TEntity : IDataEntity, new()
    {
        private readonly ISecureManager _secureManager;
        /// <summary>
        /// Protected so BaseSynchronizableRepository can read the same clock in its own hooks.
        /// </summary>
        protected readonly ITimeHandler _timeHandler;

        public BaseOneWaySynchronizableRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler) : base(context)
        {
            _secureManager = secureManager;
            _timeHandler = timeHandler;
        }

        /// <summary>
        /// The type test is on TEntity, so the branch is fixed per repository, not per row.
        /// Example: adding a Profile with IdMaster 42 sets ProfileKey 42, while any other entity
        /// type gets the active user's id.
        /// </summary>
        public override void OnAdding(TEntity entity)
        {
            var idMaster = 0;
            if (typeof(TEntity) == typeof(Profile))
            {
                var master = entity as Profile;
                if (master != null)
                    idMaster = master.IdMaster;
            }
            else
            {
                idMaster = GetProfileId();
            }
            SetSyncProperties(entity, idMaster, _timeHandler.GetUTCDate());
        }

        /// <summary>
        /// Batch inserts read the clock and active user once, so all entities share one timestamp
        /// and owner, except Profile rows, which keep their own IdMaster.
        /// </summary>
        public override void OnAdding(IEnumerable<TEntity> entities)
        {
            var now = _timeHandler.GetUTCDate();
            var profileId = GetProfileId();
            foreach (var entity in entities)
            {
                // In a Profile repository each row's own IdMaster is used instead of profileId,
                // and a null element falls back to 0.
                SetSyncProperties(entity, typeof(TEntity) == typeof(Profile) ? ((entity as Profile)?.IdMaster ?? 0) : profileId, now);
            }
        }

        /// <summary>
        /// Same owner rule as OnAdding: an update does not keep the earlier ProfileKey but
        /// overwrites it with the active user's id, except for Profile.
        /// </summary>
        public override void OnUpdating(TEntity entity)
        {
            var idMaster = 0;
            if (typeof(TEntity) == typeof(Profile))
            {
                var master = entity as Profile;
                if (master != null)
                    idMaster = master.IdMaster;
            }
            else
            {
                idMaster = GetProfileId();
            }

            SetSyncProperties(entity, idMaster, _timeHandler.GetUTCDate());
        }

        /// <summary>
        /// Batch updates likewise apply the Profile rule, like the single-entity overload.
        /// </summary>
        public override void OnUpdating(IEnumerable<TEntity> entities)
        {
            var now = _timeHandler.GetUTCDate();
            var profileId = GetProfileId();
            foreach (var entity in entities)
            {
                SetSyncProperties(entity, typeof(TEntity) == typeof(Profile) ? ((entity as Profile)?.IdMaster ?? 0) : profileId, now);
            }
        }

        /// <summary>
        /// Sets SyncState to Synchronized whatever it held before, so after any hook of this class
        /// a row carries no pending state.
        /// </summary>
        private void SetSyncProperties(TEntity entity, int idProfile, DateTime now)
        {
            EntityWrapper<TEntity> wrapper = new EntityWrapper<TEntity>(entity);
            wrapper.UpdatedAt = now;
            wrapper.ProfileKey = idProfile;
            wrapper.SyncState = SynchronizationState.Synchronized;
        }

        /// <summary>
        /// Returns the active user's id, which these hooks use as the owner and which subclasses
        /// such as the hit counter use as a filter.
        /// </summary>
        protected int GetProfileId()
        {
            return _secureManager.GetActiveUserId();
        }
    }
}
