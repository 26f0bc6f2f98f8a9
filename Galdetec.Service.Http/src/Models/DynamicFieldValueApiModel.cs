using Galdetec.App.DTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Dynamic field value API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class DynamicFieldValueApiModel
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int DynamicFieldId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public DynamicFieldTypeEnum Type { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the detail.
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// Gets or sets the code value.
        /// </summary>
        public string CodeValue { get; set; }

        /// <summary>
        /// Gets or sets the item id.
        /// </summary>
        public int? ItemId { get; set; }

        /// <summary>
        /// Gets or sets the field value.
        /// </summary>
        public string FieldValue { get; set; }
    }

    /// <summary>
    /// The record value.
    /// </summary>
    public class RecordValue
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }
    }
}
