/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CombinedRecordValueView : ContentView
    {
        public CombinedRecordValueView()
        {
            // Builds the XAML-declared children; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
