/*
 * Receives notification taps while the app runs, closes itself and forwards the parsed extras to
 * the shared app.
 */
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
            // Default back handling finishes this activity so it never stays on screen; the rest
            // of OnCreate still runs.
            OnBackPressed();
            // Nothing is sent to "OpenNotifications" when the extras hold no Id,
            // Title or Message.
            var notification = NotificationsHelper.ProcessNotificationWithClosedApp(Intent);
            if (notification != null)
                MessagingCenter.Send<Notification>(notification, "OpenNotifications");
        }
    }
}
