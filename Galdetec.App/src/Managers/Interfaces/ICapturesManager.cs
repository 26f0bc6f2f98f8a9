/*
 * Declares saving of camera captures and picked files. A capture can be saved on its own, attached
 * to an expense with an image type, or saved against a bank movement for reconciliation. A counter
 * of pending captures is kept through paired increase and decrease calls.
 */
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.DTO;
using Galdetec.App.Interfaces;
using System.Threading.Tasks;

namespace Galdetec.App.Managers.Interfaces
{
    public interface ICapturesManager
    {
        Task SaveCapture(MediaPickerArgs mediaPickerArgs);

        /// <summary>
        /// Returns a nullable bool, so callers must handle a null outcome besides true and false.
        /// </summary>
        Task<bool?> SavePickedFile(PickedFileInfo pickedFileInfo);

        Task<Image> SaveCapture(MediaPickerArgs mediaPickerArgs, ImageType imageType, SummarizedExpense expense);

        void IncreasePendingCapturesCounter();

        void DecreasePendingCapturesCounter();

        Task<PickedFileInfo> PickFileAsync();
        Task SaveCaptureToReconcile(MediaPickerArgs mediaPickerArgs, Expense bankMovement);
        Task SavePdfToReconcile(byte[] dataBytesArray, Expense bankMovement);
    }
}
