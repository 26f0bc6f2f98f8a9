/*
 * Declares storage of images attached to expenses. Reads filter by expense id and entity type.
 * Saves take a DTO expense, a single image or an upload response. Unassigned images can later be
 * linked to an entity id. The two SummarizedExpense aliases separate the data entity taken by
 * LoadAttachedImages from the DTO taken by SaveAttachedImages.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.DTO;
using SummarizedExpenseDB = Galdetec.App.Data.Entities.SummarizedExpense;
using SummarizedExpenseDTO = Galdetec.App.DTO.SummarizedExpense;
using System.Threading.Tasks;
using Galdetec.App.ViewModels.NavigationParameters;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IAttachmentManager
    {
        IEnumerable<AttachedImage> GetAttachedImages(int expenseId, int entityType);
        void LoadAttachedImages(IEnumerable<SummarizedExpenseDB> expenses);
        IEnumerable<ImageFileInfo> GetFiles(int entityId);
        void SaveAttachedImages(SummarizedExpenseDTO expense);
        void SaveAttachedImage(AttachedImage attachedImage);
        void SaveAttachedImage(UploadAttachedImageReponse response);
        void RelateUnassignedImagesToEntity(int entityId);

        void AssignImages(int entityId);
        void Remove(Guid fileId);
        void RemoveAttachedImages(int expenseId, int entityType);
        Task<string> UpdateAttachedImagePath(AttachedImage attachedImage);
    }
}
