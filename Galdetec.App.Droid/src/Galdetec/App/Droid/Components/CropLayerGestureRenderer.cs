/*
 * Handles Android touch input for the ImageCropper element. Each raw touch or generic motion event
 * first goes to a ScaleExtGestureDetector. The detector's current state is then copied into a
 * shared TouchEventArgs and passed to the crop layer. The crop layer never sees the Android event
 * itself, only this snapshot.
 */
using Android.Views;
using Galdetec.App.Components;
using Galdetec.App.Droid.Components;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AbsoluteLayout = Xamarin.Forms.AbsoluteLayout;

[assembly: ExportRenderer(typeof(ImageCropper), typeof(CropLayerGestureRenderer))]
namespace Galdetec.App.Droid.Components
{
    public class CropLayerGestureRenderer : VisualElementRenderer<AbsoluteLayout>
    {
        private ImageCropper _cropLayer;

        /// <summary>
        /// Holds gesture state across events: pointer count, deltas, last positions and scale
        /// factor. Every event handler reads these values back after feeding it.
        /// </summary>
        private readonly ScaleExtGestureDetector _detector;

        public CropLayerGestureRenderer() : base()
        {
            _detector = new ScaleExtGestureDetector(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<AbsoluteLayout> e)
        {
            base.OnElementChanged(e);

            // Falls back to the old element so the handlers still have a target while the renderer
            // is being detached.
            _cropLayer = (e.NewElement ?? e.OldElement) as ImageCropper;

            // Subscribes only on the first attach, so the handlers are not added a second time
            // when the element is swapped.
            if (e.OldElement == null)
            {
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
            }
        }

        private void HandleTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            // The detector must process the event before the snapshot is taken, so the args
            // describe this event and not the previous one.
            _detector.OnTouchEvent(e.Event);

            _cropLayer.OnTouchEvent(sender, GetCustomTouchEventArgs());
        }

        private void HandleGenericMotion(object sender, Android.Views.View.GenericMotionEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);

            // Generic motion goes to a separate entry point on the crop layer but carries the same
            // kind of snapshot.
            _cropLayer.OnTouchMotionEvent(sender, GetCustomTouchEventArgs());
        }

        /// <summary>
        /// Builds a new args object on each call by copying every detector field, so the crop layer
        /// gets values that later events will not change.
        /// </summary>
        private Galdetec.App.Components.TouchEventArgs GetCustomTouchEventArgs()
        {
            return new Galdetec.App.Components.TouchEventArgs
            {
                PointerCount = _detector.PointerCount,
                DeltaX = _detector.DeltaX,
                DeltaY = _detector.DeltaY,
                LastTouchX = _detector.LastTouchX,
                LastTouchY = _detector.LastTouchY,
                LastGestureX = _detector.LastGestureX,
                LastGestureY = _detector.LastGestureY,
                TouchEvent = _detector.TouchEvent,
                Delta = _detector.Delta,
                ScaleFactor = _detector.MyScaleFactor,
                PosX = _detector.PosX,
                PosY = _detector.PosY
            };
        }
    }
}
