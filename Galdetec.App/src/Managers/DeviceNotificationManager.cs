/*
 * Registers and unregisters this device for push notifications through the notification service.
 * Registration sends the OS version, the model and a platform code, all read from
 * Xamarin.Essentials DeviceInfo.
 */
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Essentials;

namespace Galdetec.App.Managers
{
    public class DeviceNotificationManager : IDeviceNotificationManager
    {
        private readonly INotificationService _notificationService;

        public DeviceNotificationManager(INotificationService notificationService)
        {
            _notificationService = notificationService;
        }

        public void RegisterDevice(string registerId)
        {
            // The registration id is sent both as the device id and as the channel.
            var device = new Device
            {
                Version = DeviceInfo.VersionString,
                Model = DeviceInfo.Model,
                Platform = GetPlatformInt(),
                DeviceId = registerId,
                Channel = registerId
            };
            _notificationService.RegisterDevice(device);
        }

        private int GetPlatformInt()
        {
            // Platform codes sent to the service are 0 for Android, 1 for iOS and 2 for any other
            // platform.
            if (DeviceInfo.Platform == DevicePlatform.Android)
                return 0;
            if (DeviceInfo.Platform == DevicePlatform.iOS)
                return 1;
            return 2;
        }

        public async void UnRegisterDevice(string registerId)
        {
            await _notificationService.UnRegisterDevice(registerId);
        }
    }
}
