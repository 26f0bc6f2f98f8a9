using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class IdentityLoginPage : GaldetecBaseContentPage
    {
        /// <summary>
        /// Page for the embedded web login; overlays for network error, password changed, mail sent
        /// and busy state share its single grid row.
        /// </summary>
        public IdentityLoginPage()
        {
            // Must run first: wvLogin is created here, so StartFlow below needs it.
            InitializeComponent();
            
            // Remove back button title for pages in navigation stack
            NavigationPage.SetBackButtonTitle(this, "");
            
            // Navigation bar is hidden only when Navigation is non-null.
            if (Navigation != null)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }

            // Start the login flow
            wvLogin.StartFlow();
        }
    }
}
