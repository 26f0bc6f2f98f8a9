/*
 * Android label renderer that applies the extended label's LineSpacing as a line-height multiplier
 * with one extra pixel added; a value of 0 or less leaves the default spacing.
 */
using Android.Content;
using Galdetec.App.Components;
using Xamarin.Forms.Platform.Android;

namespace Galdetec.App.Droid.Components
{

	public class ExtendedLabelRenderer : LabelRenderer
	{
		protected ExtendedLabel ExtendedLabel { get; private set; }

		public ExtendedLabelRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
		{
			base.OnElementChanged(e);
			if (e.OldElement == null)
			{
				// The element is captured only on the first attach and then reused by later calls.
				ExtendedLabel = (ExtendedLabel)Element;
			}

			var spacing = ExtendedLabel.LineSpacing;
			if (spacing > 0)
			{
				Control.SetLineSpacing(1, (float)spacing);
				UpdateLayout();
			}
		}
	}
    
}
