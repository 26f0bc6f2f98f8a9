/*
 * Turns a base64 string or a byte array into a Xamarin.Forms ImageSource. Each call of the stream
 * factory opens a fresh MemoryStream over the same bytes, so the image can be loaded more than
 * once.
 */
using System;
using System.IO;
using Xamarin.Forms;

namespace Galdetec.App.Helpers
{
    public class ImageHelper
    {
        public static ImageSource LoadImage(string stringimage)
        {
            var imagebytes = Convert.FromBase64String(stringimage);
            using (var memmory = new MemoryStream(imagebytes))
            {
                return ImageSource.FromStream(() => new MemoryStream(imagebytes));
            }
        }
        public static ImageSource LoadImage(byte[] byteArrayImage)
        {
            using (var memmory = new MemoryStream(byteArrayImage))
            {

                return ImageSource.FromStream(() => new MemoryStream(byteArrayImage));
            }
        }
    }
}
