using Galdetec.App.DTO;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The dynamic field API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class DynamicFieldApiModel : BaseApiModel
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the dynamic field description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the dynamic field type.
        /// </summary>
        public DynamicFieldTypeEnum Type { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is required.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is filterable.
        /// </summary>
        public bool IsFilterable { get; set; }

        /// <summary>
        /// Gets or sets the ValidationExpression.
        /// </summary>
        public string ValidationExpression { get; set; }

        /// <summary>
        /// Gets or sets the records.
        /// </summary>
        public IEnumerable<RecordApiModel> Records { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is tips.
        /// </summary>
        public bool IsTip { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is deductible.
        /// </summary>
        public bool? IsDeductible { get; set; }

        /// <summary>
        /// Gets or sets the EntityType.
        /// </summary>
        public DynamicFieldEntityTypeEnum EntityType { get; set; }

        /// <summary>
        /// Gets or sets the nested customfield root configuration
        /// </summary>
        public NestedCustomFieldRootConfigurationApiModel NestedCustomFieldRootConfiguration { get; set; }
    }

    /// <summary>
    /// The dynamic field record API model.
    /// </summary>
    public class RecordApiModel
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is required.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets the nex fieldId.
        /// </summary>
        public int? DynamicFieldSourceId { get; set; }

        /// <summary>
        /// Gets or sets the datatype of the dynamic field.
        /// </summary>
        public DynamicFieldTypeEnum Type { get; set; }
    }
}
