/*
 * Reusable content view whose constructor only loads its layout from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportDetailHeader : ContentView
    {
        public ReportDetailHeader()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
