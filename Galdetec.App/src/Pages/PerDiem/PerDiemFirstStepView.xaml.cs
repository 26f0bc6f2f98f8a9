/*
 * Code-behind for a Xamarin.Forms view whose content is declared in XAML.
 */
using Xamarin.Forms;

namespace Galdetec.App.Pages.PerDiem
{
    public partial class PerDiemFirstStepView : ContentView
    {
        public PerDiemFirstStepView()
        {
            InitializeComponent();
        }
    }
}
