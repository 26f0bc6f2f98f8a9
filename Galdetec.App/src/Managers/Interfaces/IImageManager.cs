/*
 * Declares image file handling. It resolves the platform directory and image paths from file
 * names, builds string bodies from streams for attachments, reconciliation and tickets, and
 * updates a body's external id. It also deletes images by expense, file name or path, validates
 * stream and base64 images, and converts a stream to base64.
 */
using System.Threading.Tasks;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.DTO;
using System.IO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IImageManager
    {
        string GetPlatformDirectory();
        string GetImagePath(string fileName);
        string GetImage(string fileName);
        Xamarin.Forms.ImageSource GetImageSource(string fileName);
        Task<string> GetAttachImageBody(Stream stream, string seed, string externalId);
        Task<string> GetExpenseToReconcileBody(Stream stream, Expense expense, ImageType imageType);
        Task<string> GetTicketBody(Stream stream, string seed, ImageType imageType);
        void UpdateImageBodyExternalId(string fileName, string externalId);
        void DeleteAllImagesAssociatedWithExpense(int expenseId);
        void DeleteImage(string fileName);
        void DeleteImageFromPath(string filePath);
        bool IsValidStreamImage(Stream image);
        bool IsValidBase64Image(string image);
        string ConvertStreamToBase64(Stream image);
    }
}
