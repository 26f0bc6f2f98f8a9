/*
 * Base ContentView type that DynamicFieldViewFactory returns; it adds no members of its own.
 */
namespace Galdetec.App.Views
{
    using Xamarin.Forms;

    public class DynamicFieldView : ContentView
    {
        public DynamicFieldView()
        {
        }
    }
}
