/*
 * Stores and reads justificant images for reconciled entities through the image repository.
 * AddJustificantImage saves a new image and clears the expense's NeedReceipt flag,
 * GetPendingJustificantImage loads the stored bytes for display, and AssignJustificantImage moves
 * that entity's Local justificant images to Uploaded.
 */
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Helpers;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using System;
using System.Linq;
using Xamarin.Forms;

namespace Galdetec.App.Managers
{
    public class ConciliationManager: Interfaces.IConciliationManager
    {
        private readonly IImageRepository _imageRepository;
        private readonly ITimeHandler _timeHandler;

        public ConciliationManager(IImageRepository imageRepository, ITimeHandler timeHandler)
        {
            _imageRepository = imageRepository;
            _timeHandler = timeHandler;
        }

        /// <summary>
        /// Returns null when the entity has no justificant image; when several exist, the first
        /// match is used.
        /// </summary>
        public ImageSource GetPendingJustificantImage(int entityId)
        {
            var image = _imageRepository.FirstOrDefault(i => i.EntityId == entityId && i.ImageType == ImageType.JustificantImage);
            if(image != null)
            {
                return ImageHelper.LoadImage(image.Data);
            }
            return null;
        }

        public void AssignJustificantImage(int entityId)
        {           
            _imageRepository.UpdateImageStateByEntityIdAndCurrentState(ImageState.Uploaded, entityId, ImageType.JustificantImage, ImageState.Local);
        }

        /// <summary>
        /// The image is keyed by expense.Id and a new GUID, and the same expense comes back with
        /// NeedReceipt set to false.
        /// </summary>
        public Expense AddJustificantImage(Expense expense, int entityId, int entityType, ImageState state, byte[] imageArray)
        {
            var image = new Core.Backgrounding.Image
            {
                FileId = Guid.NewGuid(),
                EntityId = expense.Id,
                EntityType = entityType,
                Data = imageArray,
                ImageType = ImageType.JustificantImage,
                InsertedAt = _timeHandler.GetUTCDate(),
                State = state
            };

            expense.NeedReceipt = false;
            _imageRepository.Add(image);
            return expense;
        }
    }
}
