/*
 * Updates and deletes rows of the image table by file id, state, image type and entity id. Every
 * change is made while holding the shared Locker.Object, so other code that locks on it never sees
 * a half-applied change.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// Images are stored as they are, so the row type is also the type handed out.
    /// </summary>
    public class ImageRepository : Repository<Image, Image>, IImageRepository
    {
        public ImageRepository(IDatabase context) : base(context)
        {
        }

        public void UpdateImageState(Guid fileId, ImageState state)
        {
            UpdateWhere(i => i.FileId == fileId, i => i.State = state);
        }

        /// <summary>
        /// Every image currently in the given state and type receives entityId, however many rows
        /// match.
        /// </summary>
        public void UpdateEntityIdByStateAndEntityType(ImageState state, int entityId, ImageType imageType)
        {
            UpdateWhere(i => i.State == state && i.ImageType == imageType, i => i.EntityId = entityId);
        }

        public void UpdateImageStateByEntityIdAndCurrentState(ImageState state, int entityId, ImageType imageType, ImageState currentState)
        {
            UpdateWhere(i => i.EntityId == entityId && i.ImageType == imageType && i.State == currentState, i => i.State = state);
        }

        public void DeleteByFileId(Guid fileId)
        {
            lock (Locker.Object)
            {
                _table.Delete(i => i.FileId == fileId);
            }
        }

        /// <summary>
        /// Reads all matching rows into a list, applies change to each row in memory, then writes
        /// the whole list back in one UpdateAll call. ToList runs the query to the end before any
        /// row is changed.
        /// </summary>
        private void UpdateWhere(Expression<Func<Image, bool>> specification, Action<Image> change)
        {
            lock (Locker.Object)
            {
                var images = _table.Where(specification).ToList();
                images.ForEach(change);
                _context.UpdateAll(images);
            }
        }
    }
}
