/*
 * Carries the data of one touch or gesture as event arguments: positions, deltas, the previous
 * touch and gesture points, the pointer count, the scale factor and a TouchEvent kind.
 */
using Galdetec.App.Enum;
using System;

namespace Galdetec.App.Components
{
    public class TouchEventArgs : EventArgs
    {
        public float PosX { set; get; }
        public float PosY { set; get; }
        public float DeltaX { set; get; }
        public float DeltaY { set; get; }
        public float LastTouchX { set; get; }
        public float LastTouchY { set; get; }
        public float LastGestureX { set; get; }
        public float LastGestureY { set; get; }
        public int PointerCount { set; get; }
        public float Delta { set; get; }
        public TouchEvent TouchEvent { set; get; }
        public float ScaleFactor { set; get; }

        /// <summary>
        /// Reports only the current position and the last touch point, leaving out the deltas,
        /// pointer count and scale.
        /// </summary>
        public override string ToString()
        {
            return string.Format("X={0} Y={1} LastTouchX={2} LastTouchY={3}", PosX, PosY, LastTouchX, LastTouchY);
        }
    }
}
