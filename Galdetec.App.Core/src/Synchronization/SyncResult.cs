/*
 * Result types for entity synchronization. SyncResult lists uploaded, updated and added entities
 * as EntityInfo records and has a download-failure flag. ServerResults sorts the entities sent to
 * the server into succeeded and failed lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.Core.Synchronization
{
    public class SyncResult
    {
        public IList<EntityInfo> UploadedEntities { get; set; }

        /// <summary>
        /// Derived rather than stored: true once any uploaded entry has IsSynchronized false, and
        /// false for an empty list.
        /// </summary>
        public bool HasFailedUploads
        {
            get { return UploadedEntities.Any(e => e.IsSynchronized == false); }
        }

        public IList<EntityInfo> UpdatedEntities { get; set; }
        public IList<EntityInfo> AddedEntities { get; set; }

        /// <summary>
        /// Set directly; the base synchronizer sets it when a sync throws.
        /// </summary>
        public bool HasFailedDownloads { get; set; }

        public SyncResult()
        {
            UploadedEntities = new List<EntityInfo>();
            UpdatedEntities = new List<EntityInfo>();
            AddedEntities = new List<EntityInfo>();
        }
    }

    public class EntityInfo
    {
        public object Id { get; set; }
        public System.Type EntityType { get; set; }
        public bool IsSynchronized { get; set; }
    }

    public class ServerResults<TEntity> where TEntity : Galdetec.App.Core.Infrastructure.IDataEntity, new()
    {
        public List<TEntity> SucceededEntities { get; private set; }
        public List<TEntity> FailedEntities { get; private set; }

        public ServerResults()
        {
            SucceededEntities = new List<TEntity>();
            FailedEntities = new List<TEntity>();
        }

        /// <summary>
        /// Each call adds the entity to exactly one list, chosen by succeeded.
        /// </summary>
        public void AddEntity(TEntity entity, bool succeeded)
        {
            if (succeeded)
            {
                SucceededEntities.Add(entity);
            }
            else
            {
                FailedEntities.Add(entity);
            }
        }
    }
}
