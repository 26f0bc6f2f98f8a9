/*
 * The pinch and pan handlers share the content's Scale and Translation and the offsets saved at
 * the end of each gesture. A pinch anchors the content at its top-left corner, so the translation
 * alone places it in container coordinates. A pan only moves the content while the scale is above
 * 1.
 */
using System;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    /// <summary>
    /// Pinch zooms the content (1x to 4x) about the pinch point; a pan moves it while zoomed in.
    /// </summary>
    public class ZoomGestureContainer : ContentView
    {
        /// <summary>
        /// The scale the current pinch began at; it weights each pinch increment.
        /// </summary>
        private double _startScale = 1;
        /// <summary>
        /// The translation left by the last finished gesture. A pan adds its running total to this,
        /// because TotalX and TotalY count from the pan's start.
        /// </summary>
        private double _xOffset;
        private double _yOffset;

        public ZoomGestureContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
            {
                return;
            }

            switch (e.Status)
            {
                case GestureStatus.Started:
                    _startScale = Content.Scale;
                    // With the anchor at 0,0 scaling grows from the top-left corner, so the
                    // translation formula below is what keeps the pinch point in place.
                    Content.AnchorX = 0;
                    Content.AnchorY = 0;
                    break;
                case GestureStatus.Running:
                    // e.Scale is the change since the previous update. Example: scale 2, start
                    // scale 2, e.Scale 1.1 gives 2 + 0.1 × 2 = 2.2, and the result is held between
                    // 1 and 4.
                    var scale = Math.Max(1, Math.Min(4, Content.Scale + (e.Scale - 1) * _startScale));
                    // ScaleOrigin is relative (0 to 1), so it is multiplied by the container size
                    // to get the pinch point in container units.
                    var originX = e.ScaleOrigin.X * Width;
                    var originY = e.ScaleOrigin.Y * Height;
                    // This keeps the content point under the fingers fixed: new = origin − (origin
                    // − old) × new scale / old scale. Example: width 100, origin 50, translation
                    // 0, scale 1 to 2 gives 50 − 50 × 2 = −50.
                    Content.TranslationX = Clamp(originX - (originX - Content.TranslationX) * scale / Content.Scale, Width, scale);
                    Content.TranslationY = Clamp(originY - (originY - Content.TranslationY) * scale / Content.Scale, Height, scale);
                    Content.Scale = scale;
                    break;
                case GestureStatus.Completed:
                    // Saved so that a following pan continues from where the pinch left the
                    // content.
                    _xOffset = Content.TranslationX;
                    _yOffset = Content.TranslationY;
                    break;
            }
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // At 1x Clamp would pin the translation to 0 anyway, so the pan is ignored.
            if (Content == null || Content.Scale <= 1)
            {
                return;
            }

            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    Content.TranslationX = Clamp(_xOffset + e.TotalX, Width, Content.Scale);
                    Content.TranslationY = Clamp(_yOffset + e.TotalY, Height, Content.Scale);
                    break;
                case GestureStatus.Completed:
                    _xOffset = Content.TranslationX;
                    _yOffset = Content.TranslationY;
                    break;
            }
        }

        /// <summary>
        /// Keeps the scaled content covering the container: its offset stays between
        /// -(scale - 1) * size and 0.
        /// </summary>
        private static double Clamp(double translation, double size, double scale)
        {
            // Example: size 100 at scale 2 allows −100 to 0, so 10 becomes 0 and −150 becomes
            // −100; at scale 1 the only value left is 0.
            return Math.Min(0, Math.Max(-size * (scale - 1), translation));
        }
    }
}
