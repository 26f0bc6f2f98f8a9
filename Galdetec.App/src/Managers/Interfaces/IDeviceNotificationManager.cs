/*
 * Declares registering and unregistering a device by its registration id string.
 */
namespace Galdetec.App.Managers.Interfaces
{
    public interface IDeviceNotificationManager
    {
        void RegisterDevice(string registerId);

        void UnRegisterDevice(string registerId);
    }
}
