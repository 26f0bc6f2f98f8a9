/*
 * Builds a page from its compiled XAML and shows it with no navigation bar or back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Galdetec.App.Core;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootedDevicePage : BaseContentPage
    {
        public RootedDevicePage ()
        {
            InitializeComponent();
            // Both settings take effect only while the page is hosted in a NavigationPage.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
