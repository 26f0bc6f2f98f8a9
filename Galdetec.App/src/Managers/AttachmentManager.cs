/*
 * Stores and retrieves images and attached images for expenses and mileages, using local
 * repositories, the image manager for display sources, and the expense service for remote image
 * paths. Attached images are keyed by entity id plus an integer entity type. Loose images go
 * through two steps: RelateUnassignedImagesToEntity first gives New NoReceipt images an entity id,
 * then AssignImages moves that entity's images from New to Saved. SaveAttachedImages replaces an
 * expense's whole attached set.
 */
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.Service.Http.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Galdetec.App.Managers
{
    public class AttachmentManager : IAttachmentManager
    {
        private readonly IImageRepository _imageRepository;
        private readonly IAttachedImageRepository _attachedImageRepository;
        private readonly IImageManager _imageManager;
        private readonly IExpenseService _expenseService;
        private readonly AutoMapper.IMapper _mapper;

        public AttachmentManager(
            IImageRepository imageRepository,
            IAttachedImageRepository attachedImageRepository,
            IExpenseService expenseService,
            AutoMapper.IMapper mapper,
            IImageManager imageManager
        )
        {
            _imageRepository = imageRepository;
            _attachedImageRepository = attachedImageRepository;
            _expenseService = expenseService;
            _mapper = mapper;
            _imageManager = imageManager;
        }

        public IEnumerable<AttachedImage> GetAttachedImages(int expenseId, int entityType)
        {
            // The expenseId parameter is compared against EntityId, so it matches whatever entity
            // type is passed.
            return _attachedImageRepository.Select(a => a.EntityId == expenseId && a.EntityType == entityType);
        }

        public void LoadAttachedImages(IEnumerable<Data.Entities.SummarizedExpense> expenses)
        {
            foreach (var expense in expenses)
            {
                // Only Expense-typed attachments are read here, and the mapping is not
                // materialized, so it runs on each enumeration.
                expense.AttachedImages = _attachedImageRepository.Select(i => i.EntityId == expense.Id && i.EntityType == (int)EntityTypeEnum.Expense)
                    .Select(i => _mapper.Map<Data.Entities.AttachedImage>(i));
            }
        }

        public IEnumerable<ImageFileInfo> GetFiles(int entityId)
        {
            var filesList = new List<ImageFileInfo>();
            // Newest images first by InsertedAt; each one's image source is resolved while
            // building the list.
            var images = _imageRepository.Select(i => i.EntityId == entityId).OrderByDescending(i => i.InsertedAt);

            foreach (var file in images)
            {
                var imageSource = _imageManager.GetImageSource(file.FileName);
                filesList.Add(new ImageFileInfo(file.FileId, file.EntityId, file.EntityType, file.FileName, imageSource, file.State));
            }

            return filesList;
        }

        public void SaveAttachedImages(SummarizedExpense expense)
        {
            // Any other SummarizedExpense subtype is stored under EntityTypeEnum.None.
            int entityType = GetExpenseEntityType(expense);

            // The old set is deleted even when the new list is empty, so an empty list clears the
            // stored attachments.
            _attachedImageRepository.DeleteByEntityId(expense.Id, entityType);

            foreach (var attachedImage in expense.AttachedImages)
            {
                // Entity id and type are rewritten on every item so stale values from the caller
                // cannot survive.
                attachedImage.EntityId = expense.Id;
                attachedImage.EntityType = entityType;
            }

            _attachedImageRepository.Add(expense.AttachedImages);
        }

        public void SaveAttachedImage(AttachedImage attachedImage)
        {
            _attachedImageRepository.Add(attachedImage);
        }

        public void SaveAttachedImage(UploadAttachedImageReponse response)
        {
            // If ExternalId does not parse, e.g. "abc", externalId stays 0 and the record is still
            // saved.
            int.TryParse(response.ExternalId, out int externalId);
            var attachedImage = new AttachedImage
            {
                EntityId = response.ExpenseId,
                EntityType = (int) response.EntityType,
                ImagePath = response.ImagePath,
                ExternalId= externalId
            };

            _attachedImageRepository.Add(attachedImage);
        }

        public void RelateUnassignedImagesToEntity(int entityId)
        {
            // The new state, the target entity id and the NoReceipt image type are passed together
            // to the repository's update.
            _imageRepository.UpdateEntityIdByStateAndEntityType(ImageState.New, entityId, ImageType.NoReceipt);
        }

        public void AssignImages(int entityId)
        {
            // Moves this entity's NoReceipt images from New to Saved; call after
            // RelateUnassignedImagesToEntity has set their entity id.
            _imageRepository.UpdateImageStateByEntityIdAndCurrentState(ImageState.Saved, entityId, ImageType.NoReceipt, ImageState.New);
        }

        public void Remove(System.Guid fileId)
        {
            _imageRepository.DeleteByFileId(fileId);
        }

        public void RemoveAttachedImages(int expenseId, int entityType)
        {
            _attachedImageRepository.DeleteByEntityId(expenseId, entityType);
        }

        /// <summary>
        /// Returns the new path only when the service gives a non-null path that differs; e.g.
        /// stored "a.jpg" and returned "a.jpg" gives null with nothing written.
        /// </summary>
        public async Task<string> UpdateAttachedImagePath(AttachedImage attachedImage)
        {
            try
            {
                string imagePath = await _expenseService.GetAttachedImage<string>($"{attachedImage.ExternalId}");

                if (imagePath != null && imagePath != attachedImage.ImagePath)
                {
                    attachedImage.ImagePath = imagePath;
                    _attachedImageRepository.Update(attachedImage);
                    return imagePath;
                }

            }
            catch (System.Exception){}
            
            // Any exception from the service or the update also ends here, so callers see null
            // rather than an error.
            return null;
        }

        private int GetExpenseEntityType(SummarizedExpense expense)
        {
            // Expense is tested before Mileage, and any other subtype keeps None.
            int entityType = (int)EntityTypeEnum.None;
            if (expense is Expense)
            {
                entityType = (int)EntityTypeEnum.Expense;
            }
            else if (expense is Mileage)
            {
                entityType = (int)EntityTypeEnum.Mileage;
            }

            return entityType;
        }
    }
}
