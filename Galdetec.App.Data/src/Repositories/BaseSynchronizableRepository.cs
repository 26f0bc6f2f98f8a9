/*
 * Turns the one-way base into two-way synchronization: the add and update hooks mark rows as
 * pending, and the after-write hooks ask the ISynchronizer to upload this entity type, raising
 * Synchronized with the result. While the synchronizer reports synchronization disabled, rows are
 * stamped Synchronized and no upload is attempted. Owner keys differ by operation: adds use the
 * active user, while updates keep the IdProfile already stored on Expense, Mileage and
 * ReportToReview rows. DeleteAll always throws.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.Core;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories
{
    public abstract class BaseSynchronizableRepository<TDto, TEntity> : BaseOneWaySynchronizableRepository<TDto, TEntity>, ISynchronizationTracker
        where TDto : class
        where TEntity : IDataEntity, new()
    {

        /// <summary>
        /// The hooks read the synchronizer's flags on every call, so they decide both how a row is
        /// stamped and whether an upload runs.
        /// </summary>
        protected ISynchronizer Synchronizer { get; set; }
        /// <summary>
        /// Starts with an empty handler, so TrySynchronize can invoke it with no null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<SynchronizationResult> Synchronized = x => { };

        public BaseSynchronizableRepository( IDatabase context, ISynchronizer synchronizer,
                                             ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
            Synchronizer = synchronizer;
        }

        public override void OnAdding(TEntity entity)
        {
            SetAddSyncProperties(entity, GetProfileId(), _timeHandler.GetUTCDate());
        }

        /// <summary>
        /// The clock and the active user are read once, so the batch shares one UpdatedAt and
        /// owner, while each row still gets its own new GuidKey when sync is enabled.
        /// </summary>
        public override void OnAdding(IEnumerable<TEntity> entities)
        {
            var now = _timeHandler.GetUTCDate();
            var profileId = GetProfileId();
            foreach (var entity in entities)
            {
                SetAddSyncProperties(entity, profileId, now);
            }
        }

        public override void OnUpdating(TEntity entity)
        {
            SetUpdateSyncProperties(entity, GetIdProfileOfEntity(entity), _timeHandler.GetUTCDate());
        }

        /// <summary>
        /// Only the time is shared across the batch; the owner is resolved per row, since rows may
        /// already belong to different profiles.
        /// </summary>
        public override void OnUpdating(IEnumerable<TEntity> entities)
        {
            var now = _timeHandler.GetUTCDate();
            foreach (var entity in entities)
            {
                SetUpdateSyncProperties(entity, GetIdProfileOfEntity(entity), now);
            }
        }

        /// <summary>
        /// Reads IdProfile from the three entity types that carry it, and falls back to the active
        /// user when the type is another one or the stored id is 0. Example: an Expense with
        /// IdProfile 7 keeps 7 when user 3 edits it, while a Mileage with IdProfile 0 gets 3.
        /// </summary>
        private int GetIdProfileOfEntity(TEntity entity)
        {
            int idProfile = 0;
            if (entity is Expense)
            {
                idProfile = ((SynchronizableDataEntity)(entity as Expense)).IdProfile;

            }
            if (entity is Mileage)
            {
                idProfile = ((SynchronizableDataEntity)(entity as Mileage)).IdProfile;

            }
            if (entity is ReportToReview)
            {
                idProfile = (entity as ReportToReview).IdProfile;

            }
            return idProfile == 0 ? GetProfileId() : idProfile;
        }

        /// <summary>
        /// With sync enabled, each new row gets a fresh GuidKey and InsertPending; with sync
        /// disabled, GuidKey is left untouched and the row is stamped Synchronized at once.
        /// </summary>
        private void SetAddSyncProperties(TEntity entity, int idProfile, DateTime now)
        {
            EntityWrapper<TEntity> wrapper = new EntityWrapper<TEntity>(entity);
            wrapper.UpdatedAt = now;
            wrapper.ProfileKey = idProfile;
            if (Synchronizer.IsSynchronizationDisabled)
            {
                wrapper.SyncState = SynchronizationState.Synchronized;
                return;
            }
            wrapper.GuidKey = System.Guid.NewGuid();
            wrapper.SyncState = SynchronizationState.InsertPending;
        }

        private void SetUpdateSyncProperties(TEntity entity, int idProfile, DateTime now)
        {
            EntityWrapper<TEntity> wrapper = new EntityWrapper<TEntity>(entity);
            // The state is read before anything is written, so the choice below depends on the
            // row's previous state.
            var newState = wrapper.SyncState;
            wrapper.UpdatedAt = now;
            wrapper.ProfileKey = idProfile;
            if (Synchronizer.IsSynchronizationDisabled)
            {
                wrapper.SyncState = SynchronizationState.Synchronized;
                return;
            }
            // A row still in InsertPending or in DeleteUpdatePending becomes InsertPending; every
            // other prior state, Synchronized included, becomes UpdatePending.
            if (newState == SynchronizationState.InsertPending || newState == SynchronizationState.DeleteUpdatePending)
                wrapper.SyncState = SynchronizationState.InsertPending;//Post as new 
            else
                wrapper.SyncState = SynchronizationState.UpdatePending;
        }

        /// <summary>
        /// All four after-write hooks ignore their arguments and only attempt an upload for this
        /// entity type.
        /// </summary>
        public override void OnAdded(TEntity entity)
        {
            TrySynchronize();
        }

        public override void OnAdded(IEnumerable<TEntity> entities)
        {
            TrySynchronize();
        }

        public override void OnUpdated(TEntity entity)
        {
            TrySynchronize();
        }

        public override void OnUpdated(IEnumerable<TEntity> entities)
        {
            TrySynchronize();
        }

        /// <summary>
        /// Always throws, so clearing a synchronized table has to go through the narrower delete
        /// methods of the derived repositories.
        /// </summary>
        public override void DeleteAll()
        {
            throw new InvalidOperationException("DeleteAll operation is not allowed using the BaseSynchronizableRepository.");
        }

        private void TrySynchronize()
        {
            // Nothing is uploaded while a transaction is open, so writes inside it do not each
            // start an upload.
            if (!Synchronizer.IsSynchronizationDisabled && !Synchronizer.IsTransaction)
            {
                Synchronizer.Synchronize<TEntity>(syncResult => Synchronized(syncResult), SynchronizationDirection.Upload);
            }
        }
    }
}
