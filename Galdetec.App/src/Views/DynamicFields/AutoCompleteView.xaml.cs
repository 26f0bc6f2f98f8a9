/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoCompleteView : ContentView {

        public AutoCompleteView() {
            // Builds the elements declared in the paired XAML.
            InitializeComponent();
        }

    }
}
