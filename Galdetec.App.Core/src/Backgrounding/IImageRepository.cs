using System;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// Stored images; the bulk updates change every row that matches.
    /// </summary>
    public interface IImageRepository : IRepository<Image, Image>
    {
        void UpdateImageState(Guid fileId, ImageState state);

        /// <summary>
        /// Moves the images of the given type and state onto the entity.
        /// </summary>
        void UpdateEntityIdByStateAndEntityType(ImageState state, int entityId, ImageType imageType);

        /// <summary>
        /// Sets state on the entity's images of the given type that are in currentState.
        /// </summary>
        void UpdateImageStateByEntityIdAndCurrentState(ImageState state, int entityId, ImageType imageType, ImageState currentState);

        void DeleteByFileId(Guid fileId);
    }
}
