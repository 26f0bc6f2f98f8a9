/*
 * Xamarin.Forms content view whose contents are defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages.PerDiem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerDiemSecondStepView : ContentView
    {
        public PerDiemSecondStepView()
        {
            // Builds the XAML-declared elements; named element fields stay null until this runs.
            InitializeComponent();
        }
    }
}
