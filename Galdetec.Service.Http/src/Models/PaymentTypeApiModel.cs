using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The PaymentType API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class PaymentTypeApiModel : BaseApiModel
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
        /// Gets or sets a value indicating whether is repayable.
        /// </summary>
        public bool IsRepayable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is reconcilable.
        /// </summary>
        public bool IsReconcilable { get; set; }

        /// <summary>
        /// Gets or sets the userID.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether only the default mileage groups.
        /// </summary>
        public bool MileageDefaultsOnly { get; set; }

        /// <summary>
        /// Gets or sets the conciliation type.
        /// </summary>
        public int? ConciliationType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is only obtained from integrations.
        /// </summary>
        public bool OnlyIntegrations { get; set; }
    }
}
