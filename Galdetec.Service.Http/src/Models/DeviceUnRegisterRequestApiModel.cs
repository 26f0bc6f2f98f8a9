using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// Body for unregistering a device. It carries only the id given when the device was
    /// registered.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class DeviceUnRegisterRequestApiModel
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string DeviceId { get; set; }
    }
}
