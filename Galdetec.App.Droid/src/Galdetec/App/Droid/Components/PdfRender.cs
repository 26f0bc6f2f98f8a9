using System;
using System.IO;
using Android.App;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using Galdetec.App.Interfaces;

namespace Galdetec.App.Droid.Components
{
    /// <summary>
    /// Renders the first page of a PDF as a PNG, at the page's size; null when the bytes are not a
    /// readable PDF.
    /// </summary>
    public class PdfRender : IPdfRender
    {
        public byte[] RenderPdfPreview(byte[] pdf)
        {
            // PdfRenderer reads from a file descriptor, so the bytes go through a cache file.
            var file = new Java.IO.File(Application.Context.CacheDir, Guid.NewGuid() + ".pdf");
            try
            {
                System.IO.File.WriteAllBytes(file.Path, pdf);
                using (var descriptor = ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly))
                using (var renderer = new PdfRenderer(descriptor))
                using (var page = renderer.OpenPage(0))
                using (var bitmap = Bitmap.CreateBitmap(page.Width, page.Height, Bitmap.Config.Argb8888))
                using (var stream = new MemoryStream())
                {
                    page.Render(bitmap, null, null, PdfRenderMode.ForDisplay);
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    return stream.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                file.Delete();
            }
        }
    }
}
