using Android.App;
using Android.Content.PM;
using Android.OS;
using Galdetec.App.DTO;
using Galdetec.App.Droid.Helpers;
using Xamarin.Forms;
using Notification = Galdetec.App.DTO.Notification;

namespace Galdetec.App.Droid.Providers.Push
{
    [Activity(Label = "NotificationActivity", Exported = false)]
    public class NotificationActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Closes this activity so the screen beneath it stays visible; the notification is
            // then handed over.
            OnBackPressed();
            // Subscribers to "OpenNotifications" may receive null when the extras hold no Id,
            // Title or Message.
            MessagingCenter.Send<Notification>(NotificationsHelper.ProcessNotificationWithClosedApp(Intent), "OpenNotifications");
        }
    }
}
