/*
 * Forwards image resizing to the injected IImageResizer and always passes true for both of its
 * boolean flags, so callers give only the bytes and width.
 */
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Interfaces;

namespace Galdetec.App.Components
{
    public class ImageHandler: IImageHandler
    {
        private readonly IImageResizer _resizer;

        public ImageHandler(IImageResizer resizer)
        {
            _resizer = resizer;
        }

        public byte[] ResizeImage(byte[] image, double targetWidth)
        {
            return _resizer.ResizeImage(image, targetWidth, true, true);
        }

    }
}
