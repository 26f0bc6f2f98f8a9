/*
 * Decodes JPEG or other image bytes into Android bitmaps, then crops or scales them and encodes
 * the result back to JPEG bytes. Crops map a rectangle given in on-screen units to bitmap pixels
 * through the ratio between the bitmap size and the displayed source rectangle. Scaling keeps the
 * aspect ratio by applying one factor to both sides. The private Scale, Cut and GetBitmapBytes
 * helpers are combined by the public methods; every result is encoded at quality 100.
 */
using System;
using Android.Graphics;
using Galdetec.App.Interfaces;
using IOPath = System.IO.Path;
using Rectangle = Xamarin.Forms.Rectangle;
using System.IO;

namespace Galdetec.App.Droid.Components
{
    public class ImageResizer : IImageResizer
    {
        /// <summary>
        /// Scales to exactly the given width while keeping the aspect ratio, so a 1200x900 image at
        /// width 600 uses factor 0.5 and becomes 600x450.
        /// </summary>
        private byte[] Scale(byte[] imageData, int width)
        {
            using (Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length))
            {
                double aspectRatio = width / ((double)bitmap.Width);

                using (Bitmap resizedBitmap = Bitmap.CreateScaledBitmap(bitmap, (int)Math.Round(bitmap.Width * aspectRatio), (int)Math.Round(bitmap.Height * aspectRatio), false))
                {
                    return GetBitmapBytes(resizedBitmap);
                }
            }
        }

        /// <summary>
        /// Keeps the top-left region, at most maxWidth by maxHeight and never larger than the
        /// image; the copy is 16-bit RGB565, so any transparency is lost.
        /// </summary>
        private byte[] Cut(byte[] imageData, int maxWidth, int maxHeight)
        {
            using (Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length))
            {
                Rect src = new Rect(0, 0, Math.Min(maxWidth, bitmap.Width), Math.Min(maxHeight, bitmap.Height));
                using (Bitmap resizedBitmap = Bitmap.CreateBitmap(src.Width(), src.Height(), Bitmap.Config.Rgb565))
                {
                    Canvas canvas = new Canvas(resizedBitmap);
                    canvas.DrawBitmap(bitmap, src, src, null);
                    return GetBitmapBytes(resizedBitmap);
                }
            }
        }

        public byte[] CropImage(byte[] imageData, Rectangle sourceRectangle, Rectangle cropRectangle, double targetWidth, int quality)
        {
            using (Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length))
            {
                // Bitmap pixels per source unit: a 3000-pixel-wide image shown 300 units wide
                // gives a widthScale of 10.
                var widthScale = bitmap.Width / sourceRectangle.Width;
                var heightScale = bitmap.Height / sourceRectangle.Height;

                // The crop origin is clamped so it never starts before the source origin, and
                // width and height are capped at the source size; all four values are truncated to
                // whole units.
                int cropX = Math.Max((int) cropRectangle.X, (int) sourceRectangle.X);
                int cropY = Math.Max((int) cropRectangle.Y, (int) sourceRectangle.Y);
                int width = Math.Min((int) sourceRectangle.Width, (int) cropRectangle.Width);
                int height = Math.Min((int) sourceRectangle.Height, (int) cropRectangle.Height);

                // Screen units relative to the source origin are converted to pixels: a crop at
                // x 30 from the origin, width 100 with scale 10 takes pixels 300 to 1300.
                Rect cropRect = new Rect((int)((cropX - sourceRectangle.X) * widthScale), (int)((cropY - sourceRectangle.Y) * heightScale), (int)((cropX - sourceRectangle.X + width) * widthScale), (int)((cropY - sourceRectangle.Y + height) * heightScale));

                using (Bitmap resizedBitmap = Bitmap.CreateBitmap(cropRect.Width(), cropRect.Height(), Bitmap.Config.Rgb565))
                {
                    Canvas canvas = new Canvas(resizedBitmap);
                    Rect dest = new Rect(0, 0, cropRect.Width(), cropRect.Height());
                    canvas.DrawBitmap(bitmap, cropRect, dest, null);

                    // After the crop, the result is scaled so its width equals targetWidth, with
                    // height scaled by the same factor.
                    double aspectRatio = targetWidth / cropRect.Width();

                    using (Bitmap croppedAndResizedBitmap = Bitmap.CreateScaledBitmap(resizedBitmap, (int)Math.Round(resizedBitmap.Width * aspectRatio), (int)Math.Round(resizedBitmap.Height * aspectRatio), false))
                    {
                        return GetBitmapBytes(croppedAndResizedBitmap);
                    }
                }
            }
        }

        /// <summary>
        /// Same crop as the overload above, but the cropped region keeps its pixel size; the scaled
        /// copy has the same dimensions.
        /// </summary>
        public byte[] CropImage(byte[] imageData, Rectangle sourceRectangle, Rectangle cropRectangle)
        {
            using (Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length))
            {
                var widthScale = bitmap.Width / sourceRectangle.Width;
                var heightScale = bitmap.Height / sourceRectangle.Height;

                int cropX = Math.Max((int) cropRectangle.X, (int) sourceRectangle.X);
                int cropY = Math.Max((int) cropRectangle.Y, (int) sourceRectangle.Y);
                int width = Math.Min((int) sourceRectangle.Width, (int) cropRectangle.Width);
                int height = Math.Min((int) sourceRectangle.Height, (int) cropRectangle.Height);

                Rect cropRect = new Rect((int)((cropX - sourceRectangle.X) * widthScale), (int)((cropY - sourceRectangle.Y) * heightScale), (int)((cropX - sourceRectangle.X + width) * widthScale), (int)((cropY - sourceRectangle.Y + height) * heightScale));

                using (Bitmap resizedBitmap = Bitmap.CreateBitmap(cropRect.Width(), cropRect.Height(), Bitmap.Config.Rgb565))
                {
                    Canvas canvas = new Canvas(resizedBitmap);
                    Rect dest = new Rect(0, 0, cropRect.Width(), cropRect.Height());
                    canvas.DrawBitmap(bitmap, cropRect, dest, null);
                    using (Bitmap croppedAndResizedBitmap = Bitmap.CreateScaledBitmap(resizedBitmap, resizedBitmap.Width, resizedBitmap.Height, false))
                    {
                        return GetBitmapBytes(croppedAndResizedBitmap);
                    }
                }
            }
        }

        public byte[] ResizeImage(byte[] imageData, double targetWidth, bool resizeAlways)
        {
            using (Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length))
            {
                // Unless resizeAlways is set, an image no wider than the rounded target is only
                // re-encoded and never enlarged.
                if (!resizeAlways && originalImage.Width <= Math.Round(targetWidth))
                {
                    return GetBitmapBytes(originalImage);
                }

                double aspectRatio = targetWidth / originalImage.Width;
                // Sizes are truncated rather than rounded here: 1000x750 with target 800 gives
                // 800x600.
                return GetBitmapBytes(Bitmap.CreateScaledBitmap(originalImage, (int)(originalImage.Width * aspectRatio), (int)(originalImage.Height * aspectRatio), false));
            }
        }

        private byte[] GetBitmapBytes(Bitmap bitmap, int quality = 100)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, (System.IO.Stream)stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Scales to targetWidth first; in landscape mode an image that is taller than wide is then
        /// cut to a square from its top, for example 600x900 becomes 600x600. resizeAlways is not
        /// read.
        /// </summary>
        public byte[] ResizeImage(byte[] imageData, double targetWidth, bool landscape, bool resizeAlways)
        {
            var firstPass = Scale(imageData, (int) targetWidth);

            using (Bitmap originalImage = BitmapFactory.DecodeByteArray(firstPass, 0, firstPass.Length))
            {
                if (landscape && originalImage.Height > originalImage.Width)
                {
                    return Cut(firstPass, originalImage.Width, originalImage.Width);
                }
                else
                {
                    return firstPass;
                }
            }
        }
    }
}
