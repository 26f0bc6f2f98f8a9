using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The currency API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class CurrencyApiModel : BaseApiModel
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
        /// Gets or sets the code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the sign.
        /// </summary>
        public string Sign { get; set; }

        /// <summary>
        /// Gets or sets the decimal numbers.
        /// </summary>
        public int DecimalNumbers { get; set; }

        /// <summary>
        /// Gets or sets the exchange rate offered by the
        /// company.
        /// </summary>
        public decimal? ExchangeRate { get; set; }
    }
}
