/*
 * Builds the report detail page from its XAML and sets its back-button title.
 */
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class ReportDetailPage : GaldetecBaseContentPage
    {
        public ReportDetailPage()
        {
            InitializeComponent();
            // Affects the back button shown on pages pushed after this one.
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
