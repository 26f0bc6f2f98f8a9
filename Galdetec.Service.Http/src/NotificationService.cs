/*
 * Sends device registration, device unregistration, notification updates and notification sync
 * requests to an HTTP API through the inherited PostAsync, PutAsync and GetAsync helpers. Domain
 * objects are mapped to API models with the injected AutoMapper instance and serialized with
 * Json.NET before sending. Fetched notification lists are mapped back into whatever type the
 * caller asks for. The mapper is the only state kept here; every other constructor argument goes
 * unchanged to the base class.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Galdetec.Service.Http.Interfaces;
using Galdetec.Service.Http.Models;
using Galdetec.App.Core.Managers;
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Core.Infrastructure;
using Newtonsoft.Json;
using Galdetec.App.Core.Helpers;
using Galdetec.App.DTO;

namespace Galdetec.Service.Http
{
    public class NotificationService : BaseService, INotificationService
    {
        private readonly IMapper _mapper;

        public NotificationService(string baseUrl, string[] publicKeys, string rawData, string passPhrase, ISecureManager secureManager, IDeviceInfoProvider deviceInfoProvider, IIdentityServerService identityServerService, ITokenExpirationHandler tokenExpirationHandler, IMapper mapper) :
            base(baseUrl, publicKeys, rawData, passPhrase, secureManager, deviceInfoProvider, identityServerService, tokenExpirationHandler)
        {
            _mapper = mapper;
        }

        public async Task RegisterDevice(Device device)
        {
            var endpoint = "Api/NotificationFCM";

            string data = JsonConvert.SerializeObject(_mapper.Map<Device, DeviceApiModel>(device));

            await PostAsync(endpoint, data, null);
        }

        public async Task UnRegisterDevice(string deviceId)
        {
            var endpoint = "Api/Notification/UnRegister";
            var apiModel = new DeviceUnRegisterRequestApiModel
            {
                DeviceId = deviceId
            };
            await PostAsync(endpoint, JsonConvert.SerializeObject(apiModel), null);
        }

        public async Task<ApiResult> UpdateNotification(Notification notification)
        {
            var path = "Api/Notification";
            var data = JsonConvert.SerializeObject(_mapper.Map<Notification, PutNotificationApiModel>(notification));
            // Unlike the two registration calls, this one returns the PUT result to the caller.
            return await PutAsync(path, data, null);
        }

        public async Task<T> GetNotifications<T>(DateTime timestamp, bool isFirstSync)
        {
            // The round-trip "O" format keeps fractional seconds and offset or kind information,
            // and interpolation renders the flag as True or False.
            var endpoint = $"Api/Notification?UpdatedAt={timestamp.ToString("O")}&isFirstSync={isFirstSync}";
            var result = await GetAsync<IEnumerable<NotificationApiModel>>(endpoint);
            // A null response becomes an empty sequence, so mapping yields an empty T rather than
            // mapping null.
            if (result == null) result = Enumerable.Empty<NotificationApiModel>();

            // AutoMapper needs a mapping from the API model sequence to T, or this call fails at
            // runtime.
            return _mapper.Map<IEnumerable<NotificationApiModel>, T>(result);
        }
    }
}
