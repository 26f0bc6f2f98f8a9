using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Period value API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class CustomVATRatePeriodApiModel
    {
        /// <summary>
        /// Gets or sets the Percentage.
        /// </summary>
        public decimal Percentage { get; set; }

        /// <summary>
        /// Gets or sets the Start date.
        /// </summary>
        public DateTime StartDate { get; set; }
    }
}
