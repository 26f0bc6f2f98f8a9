/*
 * Builds the menu page from its markup, then sets the back-button title that pages pushed from it
 * display.
 */
using Galdetec.App.Core;
using Polly;
using System.Net.Http;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class MenuPage : BaseContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
