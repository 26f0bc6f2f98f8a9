/*
 * Carries one currency entry of an advance as camelCase JSON: an optional exchange rate plus Base,
 * Source and Target currency-and-amount pairs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AdvanceForeignExchangeApiModel
    {
        /// <summary>
        /// Creates all three amount objects so a new instance never starts with a null Base, Source
        /// or Target; each starts with CurrencyId 0 and a null Amount.
        /// </summary>
        public AdvanceForeignExchangeApiModel()
        {
            Base = new AdvanceAmountApiModel();
            Source = new AdvanceAmountApiModel();
            Target = new AdvanceAmountApiModel();
        }

        public int AdvanceForeignExchangeId { get; set; }

        public bool Active { get; set; }

        public decimal? ExchangeRate { get; set; }

        public AdvanceAmountApiModel Base { get; set; }

        public AdvanceAmountApiModel Source { get; set; }

        public AdvanceAmountApiModel Target { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AdvanceAmountApiModel
    {
        public int CurrencyId { get; set; }

        public decimal? Amount { get; set; }
    }
}
