/*
 * Popup page whose layout is built from its XAML, compiled at build time, and shown above other
 * pages.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoaderPopupPage : PopupPage
    {
        public LoaderPopupPage()
        {
            InitializeComponent();
        }
    }
}
