/*
 * Handles Firebase token refresh: the new token is stored in Settings, the device is subscribed to
 * the PUSH_MAINTENANCE topic, and, when the app and its container exist, notifications are
 * re-registered for the active profile if that profile has them switched on.
 */
using Android.App;
using Android.Graphics;
using Firebase.Iid;
using Galdetec.App.Core;
using Firebase.Messaging;
using System;
using System.Threading.Tasks;
using Galdetec.App.Helpers;
using Autofac;
using Galdetec.App.Managers;
using Galdetec.App.Core.Managers;
using Galdetec.App.Managers.Interfaces;
using Settings = Galdetec.App.Helpers.Settings;

namespace Galdetec.App.Droid.Providers.Push
{
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseRegistrationService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
	        Settings.FireBaseKey = FirebaseInstanceId.Instance.Token;
            FirebaseMessaging.Instance.SubscribeToTopic("PUSH_MAINTENANCE");
	        SendRegistrationTokenToGaldetecNotificationHub(Settings.FireBaseKey);
        }

        public void DeleteFirebaseInstance()
        {
            // Runs on a worker thread and returns at once; any exception from DeleteInstanceId is
            // discarded, so callers get no sign of failure.
            Task.Run(() =>
            {
                try
                {
                    FirebaseInstanceId.Instance.DeleteInstanceId();
                }
                catch (Exception)
                {}
            });
        }

        void SendRegistrationTokenToGaldetecNotificationHub(string token)
        {
            var context = Xamarin.Forms.Application.Current;
            if (context != null)
            {
                var galdetecApp = ((GaldetecApplication)context);

                // Device notification, avoid first time
                if (galdetecApp.Container != null)
                {
                    var profileManager = galdetecApp.Container.Resolve<IProfileManager>();

                    var secureManager = galdetecApp.Container.Resolve<ISecureManager>();

                    var profile = profileManager.GetActiveProfile();

                    if (profile != null)
                    {
                        // The key joins the master id and the suffix, e.g. IdMaster 42 gives
                        // "42NotificationsEnabled"; an absent setting leaves notifications
                        // unregistered.
                        if (secureManager.Contains(string.Format(profile.IdMaster.ToString() + "{0}", "NotificationsEnabled")))
                        {
                            if (secureManager.Get<bool>(string.Format(profile.IdMaster.ToString() + "{0}", "NotificationsEnabled")))
                            {
                                profileManager.SubscribeNotifications();
                            }
                        }
                    }
                }
            }
        }
    }
}
