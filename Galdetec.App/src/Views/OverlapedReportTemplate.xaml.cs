/*
 * Code-behind for a compiled XAML content view; its layout comes from the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverlapedReportTemplate : ContentView
    {
        public OverlapedReportTemplate()
        {
            // Builds the elements declared in the XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
