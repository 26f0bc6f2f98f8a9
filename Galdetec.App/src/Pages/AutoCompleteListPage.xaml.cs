/*
 * Builds the page from its XAML layout and sets the back button title that pages pushed above it
 * show.
 */
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class AutoCompleteListPage : GaldetecBaseContentPage
    {

        public AutoCompleteListPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
