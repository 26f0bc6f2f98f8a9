/*
 * Turns Android MotionEvents into drag and pinch state, which callers read from the properties
 * after each OnTouchEvent call. Down, and any action other than Move, resets the pinch span. Move
 * either adds the single pointer's movement to PosX and PosY or, with two or more pointers,
 * updates the pinch centre and MyScaleFactor.
 */
using System;
using Android.Content;
using Android.Views;

namespace Galdetec.App.Droid.Components
{
    /// <summary>
    /// Follows a touch gesture: one pointer drags (the move since the last event and the total),
    /// two pointers pinch (the scale factor and the point between them). Positions are in pixels;
    /// Delta is the pixels per layout unit.
    /// </summary>
    public class ScaleExtGestureDetector
    {
        private const float MinScaleFactor = 0.1f;
        private const float MaxScaleFactor = 5f;

        /// <summary>
        /// The pointer distance at the previous pinch event. Zero means no pinch is under way, so
        /// the next pinch event only records its span.
        /// </summary>
        private float _lastSpan;

        public ScaleExtGestureDetector(Context context)
        {
            // Density is the display's pixels per density-independent pixel, for example 2 on a 2x
            // screen.
            Delta = context.Resources.DisplayMetrics.Density;
        }

        public float Delta { get; }

        public int PointerCount { get; private set; }

        public Galdetec.App.Enum.TouchEvent TouchEvent { get; private set; }

        public float DeltaX { get; private set; }

        public float DeltaY { get; private set; }

        public float PosX { get; private set; }

        public float PosY { get; private set; }

        public float LastTouchX { get; private set; }

        public float LastTouchY { get; private set; }

        public float LastGestureX { get; private set; }

        public float LastGestureY { get; private set; }

        public float MyScaleFactor { get; private set; } = 1f;

        public bool OnTouchEvent(MotionEvent e)
        {
            PointerCount = e.PointerCount;
            // The deltas are cleared on every event, so they are non-zero only for a one-pointer
            // Move.
            DeltaX = 0;
            DeltaY = 0;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    TouchEvent = Galdetec.App.Enum.TouchEvent.Down;
                    _lastSpan = 0;
                    break;
                case MotionEventActions.Move:
                    TouchEvent = Galdetec.App.Enum.TouchEvent.Move;
                    if (PointerCount > 1)
                    {
                        Pinch(e);
                    }
                    else
                    {
                        DeltaX = e.GetX() - LastTouchX;
                        DeltaY = e.GetY() - LastTouchY;
                        PosX += DeltaX;
                        PosY += DeltaY;
                    }
                    break;
                // Every other action, including a second pointer going down or up, lands here and
                // is reported as Up.
                default:
                    TouchEvent = Galdetec.App.Enum.TouchEvent.Up;
                    _lastSpan = 0;
                    break;
            }
            // This is always the first pointer's position, even after a pinch, so the next drag
            // measures from where that pointer last was.
            LastTouchX = e.GetX();
            LastTouchY = e.GetY();
            return true;
        }

        private void Pinch(MotionEvent e)
        {
            var spanX = e.GetX(1) - e.GetX(0);
            var spanY = e.GetY(1) - e.GetY(0);
            var span = (float)Math.Sqrt(spanX * spanX + spanY * spanY);
            LastGestureX = (e.GetX(0) + e.GetX(1)) / 2;
            LastGestureY = (e.GetY(0) + e.GetY(1)) / 2;
            if (_lastSpan > 0 && span > 0)
            {
                // Multiplies by the ratio of the spans and clamps the result to 0.1–5. A span of
                // 100 then 150 turns 1 into 1.5, while 4 grown by the same ratio stops at 5.
                MyScaleFactor = Math.Max(MinScaleFactor, Math.Min(MyScaleFactor * span / _lastSpan, MaxScaleFactor));
            }
            _lastSpan = span;
        }
    }
}
