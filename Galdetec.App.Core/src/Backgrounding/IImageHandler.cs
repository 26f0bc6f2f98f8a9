/*
 * Contract for resizing an image given as bytes to a target width, returning the new bytes.
 */
namespace Galdetec.App.Core.Backgrounding
{
    public interface IImageHandler
    {
        byte[] ResizeImage(byte[] image, double targetWidth);
    }
}
