/*
 * Code-behind for a DynamicFieldView subtype whose constructor loads its build-time-compiled XAML
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterableTextDynamicFieldView : DynamicFieldView
    {
        public FilterableTextDynamicFieldView()
        {
            // Builds the controls declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
