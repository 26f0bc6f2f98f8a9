/*
 * Content page, derived from the app's shared base page, whose layout is built from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    public partial class LoadingPage : Core.BaseContentPage
    {
        public LoadingPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
