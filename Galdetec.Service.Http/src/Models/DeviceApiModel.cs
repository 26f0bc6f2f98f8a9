using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// Device registration sent to the server. It inherits UpdatedAt and IsRemoved, which are
    /// serialized as well.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class DeviceApiModel : BaseApiModel
    {
        /// <summary>
        /// Identifier that DeviceUnRegisterRequestApiModel sends back to remove the registration.
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the platform.
        /// </summary>
        public int Platform { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        public string Channel { get; set; }
    }
}
