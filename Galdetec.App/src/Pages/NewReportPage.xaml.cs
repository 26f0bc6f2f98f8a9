/*
 * Page code-behind that builds its XAML layout, then sets its back-button title.
 */
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class NewReportPage : GaldetecBaseContentPage
    {
        public NewReportPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
