/*
 * Declares image operations on byte arrays: cropping a region using source and crop rectangles,
 * optionally with a target width and quality, and resizing to a target width. The resizeAlways
 * flag is passed to the implementer.
 */
using Xamarin.Forms;

namespace Galdetec.App.Interfaces
{
    public interface IImageResizer
    {
        byte[] CropImage(byte[] imageData, Rectangle sourceRectangle, Rectangle cropRectangle, double targetWidth, int quality);
        byte[] CropImage(byte[] imageData, Rectangle sourceRectangle, Rectangle cropRectangle);
        byte[] ResizeImage(byte[] imageData, double targetWidth, bool resizeAlways);
        byte[] ResizeImage(byte[] imageData, double targetWidth, bool landscape, bool resizeAlways);
    }
}
