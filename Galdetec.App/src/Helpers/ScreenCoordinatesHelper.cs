/*
 * Adds the X and Y offsets of a view and each ancestor up to the element whose parent is App. This
 * gives its position relative to that top element. Only X and Y are summed.
 */
using Xamarin.Forms;

namespace Galdetec.App.Helpers
{
    public static class ScreenCoordinatesHelper
    {
        public static (double positionX, double positionY) GetScreenCoordinates(VisualElement view)
        {
            double positionX = view.X;
            double positionY = view.Y;

            // A view whose parent is App returns its own X and Y. Each cast assumes every ancestor
            // on the way up is a VisualElement.
            if (view.Parent.GetType() != typeof(App))
            {
                var parent = (VisualElement)view.Parent;
                while (parent != null)
                {
                    positionX += parent.X;
                    positionY += parent.Y;

                    // The top element's offset has already been added before the loop stops at
                    // App.
                    if (parent.Parent.GetType() == typeof(App))
                    {
                        parent = null;
                    }
                    else
                    {
                        parent = (VisualElement)parent.Parent;
                    }
                }
            }

            return (positionX, positionY);
        }
    }
}
