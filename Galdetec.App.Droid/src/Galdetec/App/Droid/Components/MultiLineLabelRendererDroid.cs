/*
 * Android label renderer that sets the native line limit from the element's MaxLines and adds a
 * trailing ellipsis when more than one line is allowed. It returns early when there is no control
 * or when the limit already matches, so unchanged values are not reapplied.
 */
using Android.Content;
using Android.Text;
using Galdetec.App.Components;
using Xamarin.Forms.Platform.Android;

namespace Galdetec.App.Droid.Components
{
    
    public class MultiLineLabelRendererDroid : LabelRenderer
    {
        public MultiLineLabelRendererDroid(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null) return;

            var label = (MultiLineLabel)Element;

            if (Control == null || Control.MaxLines == label.MaxLines)
                return;            

            Control.SetMaxLines(label.MaxLines);

            // With a limit of one line, the ellipsis setting is left unchanged.
            if (label.MaxLines > 1)
            {
                Control.Ellipsize = TextUtils.TruncateAt.End;
            }            
        }
    }

}
