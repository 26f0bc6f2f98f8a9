/*
 * Receives Firebase data messages and turns them into either a maintenance-mode switch or an
 * Android system notification. OnMessageReceived notes whether the Xamarin.Forms application
 * exists, which decides whether a tap opens NotificationActivity or SplashActivity. A maintenance
 * key takes priority and ends handling; otherwise a payload with a Message key is shown. Paths
 * needing the Autofac container poll every 500 ms on the calling thread until it is built, and
 * notification ids are Unix-epoch seconds that the grouping logic reuses as timestamps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Autofac;
using Galdetec.App.Core;
using Galdetec.App.Core.Managers;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Firebase.Iid;
using Firebase.Messaging;
using Newtonsoft.Json;
using Application = Android.App.Application;
using Bundle = Android.OS.Bundle;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;
using Icon = Android.Graphics.Drawables.Icon;
using Notification = Android.App.Notification;
using Resource = Galdetec.App.Droid.Resource;
using RingtoneManager = Android.Media.RingtoneManager;
using Galdetec.App.Managers;

namespace Galdetec.App.Droid.Providers.Push
{
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseNotificationService : FirebaseMessagingService
    {
        const string TAG = "FirebaseNotificationService";

        // Variable to set Channel ID
        public const string ANDROID_CHANNEL_ID = "mobile.example.ANDROID";

        // Variable to set Channel name
        public const string ANDROID_CHANNEL_NAME = "GALDETEC";

        GaldetecApplication _app;

        // Seconds; a new grouped notification alerts on its own only when the newest active
        // notification id is more than this many seconds older than the current request code.
        public const int TIME_TO_PLAY_SOUND = 10;

        public override void OnMessageReceived(RemoteMessage message)
        {
            var isRunning = false;
            if (Xamarin.Forms.Application.Current != null)
            {
                _app = (GaldetecApplication)(Xamarin.Forms.Application.Current);
                isRunning = true;
            }

            // Maintenance mode
            if (message.Data.ContainsKey("Galdetec_Maintenance_PRO"))
            {
                SetMaintenanceMode(message.Data["Galdetec_Maintenance_PRO"]);
                return;
            }

            // Notification
            if (message.Data.ContainsKey("Message"))
            {
                SendNotification(message, isRunning);
            }
        }

        void SetMaintenanceMode(string maintenanceKey)
        {
            // Expects a JSON object mapping names to booleans and reads its "value" key, so
            // {"value":true} turns maintenance on.
            var notification = JsonConvert.DeserializeObject<Dictionary<string, bool>>(maintenanceKey);

            while (_app?.Container == null)
            {
                Thread.Sleep(500);
                _app = (GaldetecApplication)(Xamarin.Forms.Application.Current);
            }

            var _maintenanceManager = _app.Container.Resolve<IMaintenanceManager>();
            var _secureManager = _app.Container.Resolve<ISecureManager>();

            _secureManager.Save<bool>("MaintenanceActive", notification["value"]);
            _maintenanceManager.ShowMaintenancePage(notification["value"]);
        }

        void SendNotification(RemoteMessage message, bool isRunning)
        {
            Notification notif = null;

            var notificationManager = GetSystemService(NotificationService) as Android.App.NotificationManager;

            Intent intent;

            Profile profile = null;

            bool first = false;

            // When the app is running, the logged-in profile is looked up so its id travels with
            // the intent; otherwise profile stays null and ProfileId is sent empty.
            if (isRunning)
            {
                while (_app.Container == null)
                {
                    Thread.Sleep(500);
                    _app = (GaldetecApplication)(Xamarin.Forms.Application.Current);
                }

                profile = _app.Container.Resolve<IProfileManager>()?.GetLogedProfile();

                intent = new Intent(this, typeof(NotificationActivity));
            }
            else
            {
                intent = new Intent(this, typeof(SplashActivity));
            }

            if (message.Data != null)
            {
                intent.PutExtra("Id", message.Data["Id"]);
                intent.PutExtra("Header", message.Data["Header"]);
                intent.PutExtra("Title", message.Data["Title"]);
                intent.PutExtra("Message", message.Data["Message"]);
                intent.PutExtra("Action", message.Data["Action"]);
                intent.PutExtra("Parameters", message.Data["Parameters"]);
                intent.PutExtra("ProfileId", profile != null ? profile.IdProfile.ToString() : string.Empty);
            }

            // Whole seconds since the Unix epoch, used both as the PendingIntent request code and
            // as the notification id; two messages in the same second share it, so the second
            // replaces the first in the tray.
            var requestCode = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

            // API 31 and later require a mutability flag, so Immutable is used there; earlier
            // versions cancel any pending intent left with the same request code.
            var pendingIntentFlags = (int)Android.OS.Build.VERSION.SdkInt >= 31 ? PendingIntentFlags.Immutable : PendingIntentFlags.CancelCurrent;
            var pendingIntent = PendingIntent.GetActivity(this, requestCode, intent, pendingIntentFlags);

            // Turns escape sequences in the payload text, such as a backslash followed by n, into
            // real characters before display.
            var context = Regex.Unescape(message.Data["Message"]);

            var color = 0xFBB034;

            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // From API 26 every notification needs a channel; recreating it on each message is
                // harmless because an existing channel keeps its importance.
                var notifChannel = new NotificationChannel(
                                        ANDROID_CHANNEL_ID,
                ANDROID_CHANNEL_NAME,
                                        NotificationImportance.High)
                {
                    LightColor = (int)Color.AliceBlue,
                    LockscreenVisibility = NotificationVisibility.Public
                };

                notifChannel.EnableLights(true);

                // Vibration sound
                notifChannel.EnableVibration(true);
                notifChannel.SetVibrationPattern(new long[] { 100, 200, 300 });
                notificationManager.CreateNotificationChannel(notifChannel);

                var icon = Icon.CreateWithResource(this, Resource.Drawable.logo_notification);

                // Read before anything is posted, so an empty tray marks this message as the first
                // of the group.
                var notifs = ((Android.App.NotificationManager)GetSystemService(NotificationService)).GetActiveNotifications();

                if (notifs.Length == 0)
                {
                    first = true;
                }

                if (first)
                {
                    // The summary gets id requestCode + 1 so it does not collide with the child
                    // posted below under requestCode.
                    notif = new Notification.Builder(ApplicationContext, ANDROID_CHANNEL_ID)
                        .SetSmallIcon(icon)
                        .SetColor(color)
                        .SetContentTitle(message.Data["Header"])
                        .SetContentText(context)
                        .SetAutoCancel(true)
                        .SetContentIntent(pendingIntent)
                        .SetGroupSummary(true)
                        .SetGroupAlertBehavior(NotificationGroupAlertBehavior.Summary)
                        .SetGroup("GROUP_1")
                        .SetStyle(new Notification.BigTextStyle().BigText(context))
                        .Build();

                    notificationManager.Notify(requestCode + 1, notif);
                }

                var alertBehaviour = NotificationGroupAlertBehavior.Summary;

                if (!first)
                {
                    // Ids are epoch seconds, so this is the age of the newest active notification,
                    // summaries included: with requestCode 5000 and newest id 4985 the gap is 15,
                    // above 10, so children alert; with 4995 the child stays silent.
                    if ((requestCode) - notifs.Max(an => an.Id) > TIME_TO_PLAY_SOUND)
                    {
                        alertBehaviour = NotificationGroupAlertBehavior.Children;
                    }
                }

                notif = new Notification.Builder(ApplicationContext, ANDROID_CHANNEL_ID)
                    .SetSmallIcon(icon)
                    .SetColor(color)
                    .SetContentTitle(message.Data["Header"])
                    .SetContentText(context)
                    .SetAutoCancel(true)
                    .SetGroup("GROUP_1")
                    .SetGroupAlertBehavior(alertBehaviour)
                    .SetContentIntent(pendingIntent)
                    .SetStyle(new Notification.BigTextStyle().BigText(context))
                    .Build();
            }
            else
            {
                // Below API 26 there are no channels or groups here, so sound and vibration are
                // set directly on the notification.
                notif = new NotificationCompat.Builder(this)
                    .SetSmallIcon(Resource.Drawable.logo_notification)
                    .SetColor(color)
                    .SetContentTitle(message.Data["Header"])
                    .SetContentText(context)
                    .SetContentIntent(pendingIntent)
                    .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                    .SetVibrate(new long[] { 100, 200, 300 })
                    .SetAutoCancel(true)
                    .SetStyle(new NotificationCompat.BigTextStyle().BigText(context))
                    .Build();
            }
            notificationManager.Notify(requestCode, notif);
        }
    }
}
