/*
 * Carries an advance as a camelCase JSON payload; most members are nullable, so amount, currency,
 * rate, workflow, dates and report can each be left unset, while MultiCurrency defaults to false.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AdvanceToApi
    {
        /// <summary>
        /// Gets or sets the ID of Advance.
        /// </summary>
        public int AdvanceId { get; set; }

        /// <summary>
        /// A null amount is still written to the JSON as null unless the serializer settings drop
        /// nulls.
        /// </summary>
        public decimal? Amount { get; set; }

        public int? CurrencyId { get; set; }

        public decimal? ExchangeRate { get; set; }

        public bool MultiCurrency { get; set; }

        public string Reason { get; set; }

        public int? WorkflowId { get; set; }

        public DateTime? PickupDate { get; set; }

        public string Comments { get; set; }

        public int? TravelDays { get; set; }

        public int? ReportId { get; set; }

        public string Seed { get; set; }

        public IEnumerable<DynamicFieldValueApiModel> DynamicFieldValues { get; set; }
    }
}
