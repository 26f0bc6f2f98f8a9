using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Category API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class CategoryApiModel : BaseApiModel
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
        /// Gets or sets a value indicating whether only km.
        /// </summary>
        public bool OnlyKM { get; set; }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        public decimal Ammount { get; set; }

        /// <summary>
        /// Gets or sets the id user.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the id of the parent category.
        /// </summary>
        public int IdParentCategory { get; set; }

        /// <summary>
        /// Gets or sets the id currency.
        /// </summary>
        public int CurrencyId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether selft is limited.
        /// </summary>
        public bool SelfLimited { get; set; }

        /// <summary>
        /// Gets or sets the amount to be limited.
        /// </summary>
        public decimal SelfLimitedAmount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use cuota iva.
        /// </summary>
        public bool UseCuotaIVA { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether only the default mileage groups.
        /// </summary>
        public bool MileageDefaultsOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether only per diems is enabled.
        /// </summary>
        public bool OnlyPerDiem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is only obtained from integrations.
        /// </summary>
        public bool OnlyIntegrations { get; set; }
    }
}
