/*
 * Code-behind for a page with two notification lists whose rows never stay selected, and a tab
 * underline that slides to the tapped element.
 */
using Galdetec.App.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : GaldetecBaseContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // Clearing the selection at once leaves no row highlighted, so tapping the same row
            // fires again.
            MailboxNotificationsListView.ItemSelected += (sender, e) => { ((ListView)sender).SelectedItem = null; };
            TasksNotificationsListView.ItemSelected += (sender, e) => { ((ListView)sender).SelectedItem = null; };
        }

        async private void TapGestureRecognizer_TranslateUnderline(object sender, System.EventArgs e)
        {
            var screenCoords = ScreenCoordinatesHelper.GetScreenCoordinates(sender as View);

            // Slides the underline to the tapped element's screen X over 250 ms, with its vertical
            // offset held at zero.
            await UnderlineActiveTab.TranslateTo(screenCoords.positionX, 0, 250);
        }
    }
}
