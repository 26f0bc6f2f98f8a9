using Xamarin.Forms;

namespace Galdetec.App.Droid.Renderers
{
    internal sealed partial class NativeCell
    {
        // Child layouts are laid out again down the whole tree, so nested layouts take the new size too.
        private static void FixChildLayouts(Layout<Xamarin.Forms.View> layout)
        {
            foreach (var child in layout.Children)
            {
                if (child is Layout<Xamarin.Forms.View> childLayout)
                {
                    childLayout.ForceLayout();
                    FixChildLayouts(childLayout);
                }
            }
        }
    }
}
