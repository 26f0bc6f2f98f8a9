/*
 * Builds the page from its XAML, then applies safe-area and back-button settings.
 */
namespace Galdetec.App.Pages
{
    using Galdetec.App.Core;
    using Galdetec.App.Components;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ShowImagePage : BaseContentPage
    {
        public ShowImagePage()
        {
            InitializeComponent();
            SetUseSafeArea(false);
            // The back-button title applies to pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
