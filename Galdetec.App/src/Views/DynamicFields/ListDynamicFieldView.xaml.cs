/*
 * Code-behind for a view derived from DynamicFieldView, whose layout is compiled from paired XAML
 * at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListDynamicFieldView : DynamicFieldView
    {
        public ListDynamicFieldView()
        {
            // Builds the controls declared in the paired XAML; without this call the view shows
            // nothing.
            InitializeComponent();
        }
    }
}
