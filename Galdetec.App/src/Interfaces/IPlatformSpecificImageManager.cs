/*
 * Declares platform image storage. SaveImage writes image bytes tied to an expense, a seed and an
 * image type, and returns a string. LoadResizeAndRotate reads a file given both a path and a
 * stream, with a color mode flag.
 */
using System.IO;
using System.Threading.Tasks;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.DTO;

namespace Galdetec.App.Interfaces
{
    public interface IPlatformSpecificImageManager
    {
        Task<string> SaveImage(ImageType imageType, string seed, SummarizedExpense expense, byte[] image);

        Task<byte[]> LoadResizeAndRotate(string fileResultPath, Stream fileResultStream, bool colorModeEnabled);
    }
}
