/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordValueView : ContentView
    {
        public RecordValueView()
        {
            // Builds the XAML-defined child elements, which do not exist before this call.
            InitializeComponent();
        }
    }
}
