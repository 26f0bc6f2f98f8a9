/*
 * Declares fetching an image from a URL string as a byte array.
 */
using System.Threading.Tasks;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IImageDownloaderManager
    {
        Task<byte[]> GetImageAsByteArray(string urlImage);
    }
}
