/*
 * Saves and prepares receipt and attachment images on Android. SaveImage asks the shared image
 * manager for the file path and for a text body built from the image bytes, chosen by image type.
 * It writes that body to the file and broadcasts a media scan for it. LoadResizeAndRotate decodes
 * a picked or captured image, scales it to 1200 pixels wide, and desaturates it. It then rotates
 * the image according to its EXIF orientation and returns PNG bytes.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.DTO;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Debug = System.Diagnostics.Debug;
using System.Threading.Tasks;

namespace Galdetec.App.Droid.Components
{
    public class PlatformSpecificImageManager : IPlatformSpecificImageManager
    {
        readonly IImageManager _imageManager;

        public PlatformSpecificImageManager(IImageManager imageManager)
        {
            _imageManager = imageManager;
        }

        public async Task<string> SaveImage(ImageType imageType, string seed, SummarizedExpense expense, byte[] image)
        {
            // The seed is used both as the file name and as the return value on success.
            string fileName = seed;
            string filePath = _imageManager.GetImagePath(fileName);
            
            try
            {
                using (var stream = new MemoryStream(image))
                {
                    string body;
                    // Attachments use the expense's ExternalId, request and reconcile images pass
                    // the expense as an Expense, and every other type builds a ticket body.
                    switch (imageType)
                    {
                        case ImageType.ImageAttach:
                        case ImageType.ImageReceiptAdditionalAttach:
                            body = await _imageManager.GetAttachImageBody(stream, seed, expense.ExternalId);
                            break;
                        case ImageType.ImageRequest:
                        case ImageType.ImageReconcile:
                            body = await _imageManager.GetExpenseToReconcileBody(stream, expense as Expense, imageType);
                            break;
                        default:
                            body = await _imageManager.GetTicketBody(stream, seed, imageType);
                            break;
                    }
                    // The body text, not the raw image bytes, is written to the path, replacing
                    // any existing file.
                    System.IO.File.WriteAllText(filePath, body);

                    // Refresh the gallery
                    Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    Android.Net.Uri contentUri = Android.Net.Uri.FromFile(new Java.IO.File(filePath));
                    mediaScanIntent.SetData(contentUri);
                    global::Android.App.Application.Context.SendBroadcast(mediaScanIntent);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                // Any failure, including one while building the body, is written to the console
                // and returns an empty string instead of a file name.
                return "";
            }

            return fileName;
        }

        public async Task<byte[]> LoadResizeAndRotate(string fileResultPath, Stream fileResultStream, bool colorModeEnabled)
        {
            // The width is applied to every image, so smaller images are enlarged too; for example
            // 3000x4000 becomes 1200x1600.
            var desiredWidth = 1200;

            try
            {
                var originalImage = await BitmapFactory.DecodeStreamAsync(fileResultStream);
                if (originalImage == null)
                {
                    originalImage = await BitmapFactory.DecodeStreamAsync(fileResultStream);
                }

                var matrix = new Matrix();
                // Orientation is read from the file path, while the pixels come from the stream,
                // so both must refer to the same image.
                var exif = new ExifInterface(fileResultPath);
                var orientation = exif.GetAttribute(ExifInterface.TagOrientation);

                var aspectRatio = desiredWidth / ((double) originalImage.Width);

                originalImage = Bitmap.CreateScaledBitmap(originalImage, (int)Math.Round(originalImage.Width * aspectRatio), (int)Math.Round(originalImage.Height * aspectRatio), true);

                originalImage = AdjustColorByMode(originalImage, colorModeEnabled);

                // EXIF values 3, 6 and 8 rotate by 180, 90 and 270 degrees; any other value,
                // including a missing tag, leaves the image as it is.
                switch (orientation)
                {
                    case "3":
                        matrix.PreRotate(180);
                        originalImage = Bitmap.CreateBitmap(originalImage, 0, 0, originalImage.Width, originalImage.Height, matrix, false);
                        matrix.Dispose();
                        break;
                    case "6":
                        matrix.PreRotate(90);
                        originalImage = Bitmap.CreateBitmap(originalImage, 0, 0, originalImage.Width, originalImage.Height, matrix, false);
                        matrix.Dispose();
                        break;
                    case "8":
                        matrix.PreRotate(270);
                        originalImage = Bitmap.CreateBitmap(originalImage, 0, 0, originalImage.Width, originalImage.Height, matrix, false);
                        matrix.Dispose();
                        break;
                }

                using (var stream = new MemoryStream())
                {
                    await originalImage.CompressAsync(Bitmap.CompressFormat.Png, 100, (System.IO.Stream)stream);
                    return stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                // Any decode, EXIF or encode failure returns null, and callers must handle it.
                return null;
            }
        }

        /// <summary>
        /// Draws the bitmap into a new one of the same size and config through a saturation color
        /// matrix: 0.25 keeps a quarter of the color when color mode is on, and 0 gives grayscale
        /// otherwise.
        /// </summary>
        private Bitmap AdjustColorByMode(Bitmap resizedBitmap, bool colorModeEnabled)
        {
            var contrastMatrix = new ColorMatrix();
            var colorFilter = new ColorMatrixColorFilter(contrastMatrix);

            var paint = new Paint();
            paint.SetColorFilter(colorFilter);

            var filtered = Bitmap.CreateBitmap(resizedBitmap.Width, resizedBitmap.Height, resizedBitmap.GetConfig());
            var canvas = new Android.Graphics.Canvas(filtered);

            if (colorModeEnabled)
            {
                contrastMatrix.SetSaturation(0.25f);
            }
            else
            {
                contrastMatrix.SetSaturation(0f);
            }

            // The filter is built again because it was created from the matrix before the
            // saturation was set, and only this second filter is used for drawing.
            colorFilter = new ColorMatrixColorFilter(contrastMatrix);

            paint.SetColorFilter(colorFilter);
            canvas.DrawBitmap(resizedBitmap, new Matrix(), paint);

            return filtered;
        }
    }
}
