/*
 * Loads the page's XAML layout, then sets the back button title that pages pushed above it show.
 */
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class EditReportPage : GaldetecBaseContentPage
    {
        public EditReportPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");            
        }
    }
}
