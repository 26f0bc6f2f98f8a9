using Android.Content;
using Android.Hardware;
using Android.Views;

namespace Galdetec.App.Droid.Renderers
{
    /// <summary>
    /// The native view of CameraPreviewRenderer: it holds the opened camera and whether its preview
    /// is running; a tap on it (Click) takes the picture.
    /// </summary>
    public class CameraPreview : ViewGroup
    {
        public CameraPreview(Context context) : base(context)
        {
        }

        public Camera Preview { get; set; }

        public bool IsPreviewing { get; set; }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
