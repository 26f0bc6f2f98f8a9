using Galdetec.App.DTO.Enum;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Language API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class LanguageApiModel : BaseApiModel
    {
        /// <summary>
        /// Gets or sets the ID of the Language.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Language name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Code of the Language.
        /// </summary>
        public string Code { get; set; }
    }
}
