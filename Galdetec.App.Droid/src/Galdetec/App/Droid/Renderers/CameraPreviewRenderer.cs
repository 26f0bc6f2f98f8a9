/*
 * Android renderer for the shared CameraPreview view. It wraps a native preview control, opens the
 * camera picked by the element's Camera value, and takes a picture when the preview is tapped.
 * OnPictureTaken saves the bytes to a timestamped file in the public DCIM folder, scales the image
 * to 1200 pixels wide, and rotates it from the file's EXIF orientation. It then encodes the image
 * as PNG and passes the bytes to the element's ProcessPicture. A tap only works once: the click
 * handler removes itself and is added back after the picture is handled or a file error is caught.
 * The surface callbacks start the preview when the surface is created and release the camera when
 * it is destroyed.
 */
using Android.Content;
using Android.Hardware;
using Android.Runtime;
using Galdetec.App.Droid.Renderers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using APP = Android.App;
using Platform = Xamarin.Essentials.Platform;

[assembly: ExportRenderer(typeof(Galdetec.App.Views.CameraPreview), typeof(CameraPreviewRenderer))]
namespace Galdetec.App.Droid.Renderers
{
    public class CameraPreviewRenderer : ViewRenderer<Galdetec.App.Views.CameraPreview, CameraPreview>, Camera.IPictureCallback, Camera.IPreviewCallback, Camera.IShutterCallback, Android.Views.ISurfaceHolderCallback
    {
        public static APP.Activity Activity { get; set; }

        /// <summary>
        /// The native control, set once and reused across element changes; it is the same object as
        /// Control.
        /// </summary>
        private CameraPreview cameraPreview;
        /// <summary>
        /// Holds the current Forms element so OnPictureTaken can hand it the finished picture.
        /// </summary>
        private Galdetec.App.Views.CameraPreview _oldControl;

        public CameraPreviewRenderer(Context context) : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Galdetec.App.Views.CameraPreview> e)
        {
            base.OnElementChanged(e);

            // The native control is created only on the first element change; later changes reuse
            // it.
            if (Control == null)
            {
                cameraPreview = new CameraPreview(Context);
                SetNativeControl(cameraPreview);
            }

            // Unhooks the tap from the previous element so one tap never runs the handler twice.
            if (e.OldElement != null)
            {
                cameraPreview.Click -= OnCameraPreviewClicked;
            }

            if (e.NewElement != null)
            {
                _oldControl = e.NewElement;

                // The element's Camera value, cast to int, is used as the Android camera id.
                Control.Preview = Camera.Open((int)e.NewElement.Camera);
                cameraPreview.Click += OnCameraPreviewClicked;
            }
        }

        private void OnCameraPreviewClicked(object sender, EventArgs e)
        {
            // Unsubscribing first makes each tap one-shot, so taps during a capture are ignored
            // until OnPictureTaken subscribes again.
            cameraPreview.Click -= OnCameraPreviewClicked;

            // Android's TakePicture needs a running preview, so the preview is started here if it
            // is stopped.
            if (!cameraPreview.IsPreviewing)
            {
                cameraPreview.Preview.StartPreview();
                cameraPreview.IsPreviewing = true;
            }

            var parameters = Control.Preview.GetParameters();

            // This renderer serves as the shutter, raw and JPEG callback. OnPictureTaken runs for
            // both the raw and the JPEG result, and the raw one may bring null data, which the
            // null check below skips.
            Control.Preview.TakePicture(this, this, this);
            // Taking a picture stops the camera preview, so the flag is cleared to match.
            cameraPreview.IsPreviewing = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Frees the camera so other code can open it.
                Control.Preview.Release();
            }

            base.Dispose(disposing);
        }

        public async void OnPictureTaken(byte[] data, Camera camera)
        {
            // The name has one-second resolution. A second picture in the same second gets the
            // same name, and the existing file is deleted below.
            var timestamp = new Java.Text.SimpleDateFormat("yyyyMMdd_HHmmss").Format(new Java.Util.Date());
            var path = Android.OS.Environment.ExternalStorageDirectory;
            var dcim = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim);

            Java.IO.File file = new Java.IO.File(dcim + Java.IO.File.Separator + timestamp + ".png");

            if (file.Exists())
            {
                file.Delete();
            }

            if (data != null)
            {
                try
                {
                    cameraPreview.Preview.StopPreview();
                    Java.IO.FileOutputStream outputs = new Java.IO.FileOutputStream(file);
                    outputs.Write(data);
                    outputs.Close();

                    var realImage = Android.Graphics.BitmapFactory.DecodeByteArray(data, 0, data.Length);
                    realImage = Scale(realImage, 1200);

                    // EXIF is read from the file just written, which is why the bytes are saved
                    // before this step.
                    var exif = new Android.Media.ExifInterface(file.ToString());
                    System.Console.WriteLine("EXIF value", exif.GetAttribute(Android.Media.ExifInterface.TagOrientation));
                    // EXIF orientation "6" turns the image 90 degrees, "8" 270 and "3" 180, and
                    // "0" also 90. Any other value leaves it unrotated.
                    if (exif.GetAttribute(Android.Media.ExifInterface.TagOrientation) == "6")
                    {
                        realImage = Rotate(realImage, 90);
                    }
                    else if (exif.GetAttribute(Android.Media.ExifInterface.TagOrientation) == "8")
                    {
                        realImage = Rotate(realImage, 270);
                    }
                    else if (exif.GetAttribute(Android.Media.ExifInterface.TagOrientation) == "3")
                    {
                        realImage = Rotate(realImage, 180);
                    }
                    else if (exif.GetAttribute(Android.Media.ExifInterface.TagOrientation) == "0")
                    {
                        realImage = Rotate(realImage, 90);
                    }

                    var ms = new System.IO.MemoryStream();
                    // PNG is lossless, so the quality value of 100 has no effect on the output.
                    await realImage.CompressAsync(Android.Graphics.Bitmap.CompressFormat.Png, 100, ms);
                    byte[] bitmapData = ms.ToArray();

                    // Recycled only after its bytes are in the array; the bitmap can't be used
                    // after this.
                    realImage.Recycle();

                    _oldControl.ProcessPicture(bitmapData);

                    // Subscribing again and restarting the preview re-arms the next tap. The file
                    // exception handlers below do the same.
                    cameraPreview.Click += OnCameraPreviewClicked;
                    cameraPreview.Preview.StartPreview();
                }
                catch (Java.IO.FileNotFoundException fnfe)
                {
                    // File errors are logged, then the tap and the preview are armed again so the
                    // user can retry.
                    System.Console.WriteLine("Info", "File not found: " + fnfe.Message);
                    cameraPreview.Click += OnCameraPreviewClicked;
                    cameraPreview.Preview.StartPreview();
                }
                catch (Java.IO.IOException ioe)
                {
                    System.Console.WriteLine("TAG", "Error accessing file: " + ioe.Message);
                    cameraPreview.Click += OnCameraPreviewClicked;
                    cameraPreview.Preview.StartPreview();
                }
                catch (Exception ex)
                {
                    // Any other exception is rethrown without adding the click handler back, so
                    // taps stay off after such a failure.
                    System.Console.WriteLine("ERROR: " + ex.Message);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Rotates about the origin and returns a new bitmap sized to the rotated bounds, with
        /// filtering on. For example, 1200x900 turned 90 degrees gives 900x1200.
        /// </summary>
        private static Android.Graphics.Bitmap Rotate(Android.Graphics.Bitmap bitmap, int degree)
        {
            int w = bitmap.Width;
            int h = bitmap.Height;

            Android.Graphics.Matrix mtx = new Android.Graphics.Matrix();
            mtx.SetRotate(degree);

            return Android.Graphics.Bitmap.CreateBitmap(bitmap, 0, 0, w, h, mtx, true);
        }

        /// <summary>
        /// One factor, width divided by the source width, scales both sides, so the aspect ratio is
        /// kept. For example, 4000x3000 to 1200 gives a factor of 0.3 and a result of 1200x900.
        /// Narrower images are scaled up: a 600-wide image doubles.
        /// </summary>
        private Android.Graphics.Bitmap Scale(Android.Graphics.Bitmap bitMap, int width)
        {
            double newHeigth = Convert.ToDouble(width) / (Convert.ToDouble(bitMap.Width));
            var newImgWidth = Math.Round(bitMap.Width * newHeigth);
            var newImgHeigth = Math.Round(bitMap.Height * newHeigth);
            Android.Graphics.Bitmap Pic = Android.Graphics.Bitmap.CreateScaledBitmap(bitMap, (int)newImgWidth, (int)newImgHeigth, false);
            return Pic;
        }

        /// <summary>
        /// Empty callbacks required by the interfaces; preview frames, the shutter and surface size
        /// changes are ignored.
        /// </summary>
        public void OnPreviewFrame(byte[] data, Camera camera)
        { }

        public void OnShutter()
        { }

        public void SurfaceChanged(Android.Views.ISurfaceHolder holder, [GeneratedEnum] Android.Graphics.Format format, int width, int height)
        { }

        /// <summary>
        /// Registers for preview frames, locks the camera, attaches it to the surface and starts
        /// the preview; the parameters are written back unchanged.
        /// </summary>
        public void SurfaceCreated(Android.Views.ISurfaceHolder holder)
        {
            var parameters = Control.Preview.GetParameters();
            Control.Preview.SetParameters(parameters);

            Control.Preview.SetPreviewCallback(this);
            Control.Preview.Lock();
            Control.Preview.SetPreviewDisplay(holder);
            Control.Preview.StartPreview();
        }

        public void SurfaceDestroyed(Android.Views.ISurfaceHolder holder)
        {
            // Unlocks, stops and releases the camera once its surface is gone.
            Control.Preview.Unlock();
            Control.Preview.StopPreview();
            Control.Preview.Release();
        }
    }
}
