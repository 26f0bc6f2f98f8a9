/*
 * Repository for attached images, with a bulk delete of every image tied to one owner.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class AttachedImageRepository : Repository<AttachedImage, Entities.AttachedImage>, IAttachedImageRepository
    {
        public AttachedImageRepository(IDatabase context) : base(context)
        {
        }

        /// <summary>
        /// An owner is the pair of entity id and entity type, so the same id under another type is
        /// left alone.
        /// </summary>
        public void DeleteByEntityId(int entityId, int entityType)
        {
            lock (Locker.Object)
            {
                _table.Delete((i) => i.EntityId == entityId && i.EntityType == entityType);
            }
        }
    }
}
