/*
 * Lets the user take a photo with the camera or pick one from the gallery through
 * Xamarin.Essentials MediaPicker, and returns it as a byte array. Both helpers return null when no
 * photo is chosen or no stream opens. ReadFully copies the opened stream into memory.
 */
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Galdetec.App.Components
{
    public static class MediaControl
    {
        //Take picture with device
        public static async Task<byte[]> TakePictureHelper()
        {
            Stream stream = null;

            byte[] imageBytes = null;

            var photo = await MediaPicker.CapturePhotoAsync(null);
            if (photo != null)
                stream = await photo.OpenReadAsync();

            if (stream != null)
            {
                imageBytes = ReadFully(stream);
            }

            return imageBytes;
        }

        //Method to select an image from gallery
        public static async Task<byte[]> SelectImageInGalleryHelper()
        {
            byte[] imageBytes = null;

            var photo = await MediaPicker.PickPhotoAsync();
            Stream stream = photo != null ? await photo.OpenReadAsync() : null;

            if (stream != null)
            {
                imageBytes = ReadFully(stream);
            }
            return imageBytes;
        }

        private static byte[] ReadFully(Stream input)
        {
            // The buffer is sized from input.Length, so the stream must report its length. The
            // loop ends when Read returns 0 or the buffer is full. For example, with a length of
            // 1000, reads of 600 and 400 fill it, and the next call asks for 0 bytes and stops.
            var buffer = new byte[input.Length];

            using (MemoryStream ms = new MemoryStream())
            {
                int read = 0;

                int total = 0;

                while ((read = input.Read(buffer, total, buffer.Length - total)) > 0)
                {
                    ms.Write(buffer, total, read);

                    total += read;
                }

                return ms.ToArray();
            }
        }
    }
}
