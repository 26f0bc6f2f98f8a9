using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Advance API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AdvanceApiModel : BaseApiModel
    {
        /// <summary>
        /// Gets or sets the ID of Advance.
        /// </summary>
        public int AdvanceId { get; set; }

        /// <summary>
        /// Gets or sets the Advance description.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the ammount of the advance.
        /// </summary>
        public string Ammount { get; set; }

        /// <summary>
        /// Gets or sets the External ID of advance.
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// Properties below carry no summaries. Names are serialized in camel case, for example
        /// AdvanceDetailId becomes "advanceDetailId".
        /// </summary>
        public int AdvanceDetailId { get; set; }

        public int UserId { get; set; }

        public int? ReportId { get; set; }

        /// <summary>
        /// The numeric total, with AmountStr and the string Ammount above as formatted text
        /// alongside it.
        /// </summary>
        public decimal TotalAmount { get; set; }

        public string AmountStr { get; set; }

        public string Sign { get; set; }

        /// <summary>
        /// Number of decimal places of the advance currency, used with Sign to format amounts.
        /// </summary>
        public int DecimalNumbers { get; set; }

        public int CurrencyId { get; set; }

        public int StatusId { get; set; }

        /// <summary>
        /// WorkflowId and StepId are null when the advance is outside any workflow step.
        /// </summary>
        public int? WorkflowId { get; set; }

        public int? StepId { get; set; }

        public DateTime? RequestDate { get; set; }

        public DateTime? PickUpDate { get; set; }

        public string Comments { get; set; }

        public int? DaysTrip { get; set; }

        public string RejectReason { get; set; }

        public IEnumerable<DynamicFieldValueApiModel> DynamicFieldValues { get; set; }

        /// <summary>
        /// One entry for each currency exchange recorded on the advance.
        /// </summary>
        public IEnumerable<AdvanceForeignExchangeApiModel> Currencies { get; set; }

        public string Seed { get; set; }
    }
}
