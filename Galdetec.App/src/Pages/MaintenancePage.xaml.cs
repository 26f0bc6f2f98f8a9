/*
 * Shows a full-screen page that hides the back button and navigation bar, turns off the
 * master-detail swipe gesture and swallows hardware back presses.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Galdetec.App.Core;

namespace Galdetec.App.Pages {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenancePage : BaseContentPage {

        public MaintenancePage() {

            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);

            // The cast runs only when the root page is a MasterDetailPage.
            if (Application.Current.MainPage is MasterDetailPage)
                ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = false;

            if (Navigation != null) {
                NavigationPage.SetHasNavigationBar(this, false);
                Title = "Maintenance Page";
            }                
        }

        protected override bool OnBackButtonPressed() {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }

    }
}
