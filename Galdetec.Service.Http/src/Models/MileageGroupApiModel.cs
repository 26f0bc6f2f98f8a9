using Galdetec.App.DTO.Enum;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Mileage group API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class MileageGroupApiModel : BaseApiModel
    {
        /// <summary>
        /// Gets or sets the ID of Mileage group.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the mileage group name.
        /// </summary>
        public string Name { get; set; }
    }
}
