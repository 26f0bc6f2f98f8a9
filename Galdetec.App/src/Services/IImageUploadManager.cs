using System;
using System.Threading.Tasks;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.DTO;

namespace Galdetec.App.Services
{
    /// <summary>
    /// Stores captured images and uploads them one at a time; captures still on their way to an
    /// outcome count as pending.
    /// </summary>
    public interface IImageUploadManager
    {
        /// <summary>
        /// Raised when no upload and no pending capture is left.
        /// </summary>
        event Action ImageQueueEmpty;

        bool IsImageQueueEmpty();
        void IncreasePendingCapturesCounter();
        void DecreasePendingCapturesCounter();

        /// <summary>
        /// Returns the stored image, or null when it could not be produced or saved.
        /// </summary>
        Task<Image> QueueImage(UploadImageParams imageParams);

        /// <summary>
        /// Sends again the expense's images that are uploading, failed or paused.
        /// </summary>
        void UploadPendingImages(SummarizedExpense summarizedExpense);
    }
}
