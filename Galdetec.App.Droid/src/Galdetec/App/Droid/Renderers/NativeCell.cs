/*
 * Hosts the native view of a FastCell's rendered Xamarin.Forms content inside an Android
 * ViewGroup. The constructor prepares the cell and adds the renderer's view group as a child. When
 * the Android size changes, a Xamarin.Forms Layout is laid out to fill the new width and height
 * and then FixChildLayouts runs.
 */
using Android.Content;
using Android.Views;
using Galdetec.App.Components;
using System;

namespace Galdetec.App.Droid.Renderers
{
    internal sealed partial class NativeCell : ViewGroup
    {
        public NativeCell(Context context, FastCell fastCell) : base(context)
        {
            FastCell = fastCell;
            fastCell.PrepareCell();

            var nativeCell = Xamarin.Forms.Platform.Android.Platform.GetRenderer(fastCell.View);
            AddView(nativeCell.ViewGroup);
        }

        public FastCell FastCell { get; set; }

        /// <summary>
        /// This starts as Size.Zero, which forces the first size change to lay out the cell.
        /// </summary>
        private Xamarin.Forms.Size _lastSize;

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            var size = new Xamarin.Forms.Size(w, h);

            // A repeated size is skipped: going from 0x0 to 300x80 lays out the cell, and a second
            // 300x80 does nothing. A zero last size always lays out again.
            if (_lastSize.Equals(Xamarin.Forms.Size.Zero) || !_lastSize.Equals(size))
            {
                // Only content that is a Xamarin.Forms Layout gets laid out here, but _lastSize is
                // updated either way.
                if (FastCell.View is Xamarin.Forms.Layout<Xamarin.Forms.View> layout)
                {
                    layout.Layout(new Xamarin.Forms.Rectangle(0, 0, w, h));
                    layout.ForceLayout();
                    FixChildLayouts(layout);
                }

                _lastSize = size;
            }
        }
    }
}
