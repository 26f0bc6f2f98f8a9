/*
 * Registers and unregisters this device for push messages with the Firebase token kept in
 * Settings, pairing device registration with the PUSH_MAINTENANCE topic.
 */
using Android.App;
using Android.Content;
using Android.Gms.Extensions;
using Android.OS;
using Galdetec.App.Core;
using Galdetec.App.DTO;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;
using Firebase.Iid;
using Firebase.Messaging;
using Xamarin.Forms;
using Settings = Galdetec.App.Helpers.Settings;

namespace Galdetec.App.Droid.Providers.Push
{
    public class PushNotifications : INotificator
    {
        private readonly IDeviceNotificationManager _deviceNotificationManager;

        public PushNotifications(IDeviceNotificationManager deviceNotificationManager)
        {
            _deviceNotificationManager = deviceNotificationManager;
        }

        public void Subscribe()
        {
            // Does nothing until a non-empty token has been stored, which
            // FirebaseRegistrationService.OnTokenRefresh does.
            if (Settings.FireBaseKey != null && Settings.FireBaseKey != "")
            {
                _deviceNotificationManager.RegisterDevice(Settings.FireBaseKey);
                
                FirebaseMessaging.Instance.SubscribeToTopic("PUSH_MAINTENANCE");
            }
        }

        public void Unsubscribe()
        {
            FirebaseMessaging.Instance.UnsubscribeFromTopic("PUSH_MAINTENANCE");

            // Runs even without a stored token, passing whatever Settings.FireBaseKey holds.
            _deviceNotificationManager.UnRegisterDevice(Settings.FireBaseKey);
        }
    }
}
