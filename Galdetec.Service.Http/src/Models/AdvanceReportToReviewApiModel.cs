/*
 * Shapes an advance as camelCase JSON for a report under review, with each currency entry cut down
 * to an active flag and a single Target amount; Ammount is text while TotalAmount is a decimal.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AdvanceReportToReviewApiModel
    {
        public string Name { get; set; }

        public string Ammount { get; set; }

        public int AdvanceId { get; set; }

        public string ExternalId { get; set; }

        public int UserId { get; set; }

        public int? ReportId { get; set; }

        public decimal TotalAmount { get; set; }

        public int CurrencyId { get; set; }

        public string Sign { get; set; }

        public int DecimalNumbers { get; set; }

        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Not initialized, so it stays null unless set or present in the JSON.
        /// </summary>
        public List<AdvanceForeignExchangeReportToReviewApiModel> Currencies { get; set; }

        public bool IsRemoved { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AdvanceForeignExchangeReportToReviewApiModel
    {
        /// <summary>
        /// Target is created up front, so reading Target.CurrencyId on a new entry cannot hit null;
        /// it starts at 0 with a null Amount.
        /// </summary>
        public AdvanceForeignExchangeReportToReviewApiModel()
        {
            Target = new AdvanceAmount();
        }

        public int AdvanceForeignExchangeId { get; set; }

        public bool Active { get; set; }

        public AdvanceAmount Target { get; set; }
    }

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AdvanceAmount
    {
        public int CurrencyId { get; set; }

        public decimal? Amount { get; set; }
    }
}
