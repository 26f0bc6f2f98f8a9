/*
 * Builds the archived notifications page, hides the back button text except on Windows Phone, and
 * clears the list selection after each tap.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsArchivedPage : GaldetecBaseContentPage
    {
        public NotificationsArchivedPage()
        {
            InitializeComponent();

            if (Device.OS != TargetPlatform.WinPhone)
            {
                // An empty title leaves just the back arrow on pages pushed above this one.
                NavigationPage.SetBackButtonTitle(this, string.Empty);
            }

            // Setting the selection back to null removes the highlight, so the same item can be
            // tapped again.
            NotificationsListView.ItemSelected += (sender, e) => {
                {
                    ((ListView)sender).SelectedItem = null;
                }
            };

        }
    }
}
