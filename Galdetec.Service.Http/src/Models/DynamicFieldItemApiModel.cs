using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Dynamic field item API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class DynamicFieldItemApiModel : BaseApiModel
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the external id.
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the dynamic field id.
        /// </summary>
        public int DynamicFieldId { get; set; }

        /// <summary>
        /// Gets or sets the name of the dynamic field.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the code value.
        /// </summary>
        public string CodeValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is detail required.
        /// </summary>
        public bool IsDetailRequired { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is default.
        /// </summary>
        public bool Default { get; set; }
    }
}
