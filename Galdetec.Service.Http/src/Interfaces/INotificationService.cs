/*
 * Contract for devices and notifications. Registration takes a Device DTO, unregistration takes
 * only its id string, and updates return a non-generic ApiResult.
 */
using System;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.DTO;

namespace Galdetec.Service.Http.Interfaces
{
    public interface INotificationService
    {
        Task RegisterDevice(Device device);
        Task UnRegisterDevice(string deviceId);
        Task<ApiResult> UpdateNotification(Notification notification);
        Task<T> GetNotifications<T>(DateTime timestamp, bool isFirstSync);
    }
}
