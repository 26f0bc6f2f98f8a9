/*
 * Carries the identity and display data of one image file: the entity it belongs to, its file id,
 * name, state and image source.
 */
using Galdetec.App.Core.Backgrounding;
using System;
using Xamarin.Forms;

namespace Galdetec.App.Managers.Interfaces
{
    public class ImageFileInfo
    {
        public int EntityId { get; private set; }
        public int EntityType { get; private set; }
        public Guid FileId { get; private set; }
        public string FileName { get; set; }
        public ImageState ImageState { get; private set; }
        public ImageSource ImageSource { get; set; }

        /// <summary>
        /// Entity, file id and state can be set only through this constructor; name and image
        /// source can be replaced later.
        /// </summary>
        public ImageFileInfo(Guid fileId, int entityId, int entityType, string fileName, ImageSource imageSource, ImageState state)
        {
            FileId = fileId;
            EntityId = entityId;
            EntityType = entityType;
            ImageState = state;
            FileName = fileName;
            ImageSource = imageSource;
        }
    }
}
