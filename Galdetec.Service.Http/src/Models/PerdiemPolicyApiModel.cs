/*
 * Describes a per diem policy as a tree: a policy holds destinations and rules, each destination
 * holds dated periods, and each period holds per diem items.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.Service.Http.Models
{
    public class PerDiemPolicyApiModel
    {
        public int Id { get; set; }

        public string ExternalId { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        public bool Deleted { get; set; }

        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Collections at each level start as empty lists, so a new policy, destination or period
        /// holds no children rather than null.
        /// </summary>
        public IEnumerable<PerDiemPolicyDestinationApiModel> Destinations { get; set; } = new List<PerDiemPolicyDestinationApiModel>();

        public IEnumerable<PerDiemPolicyRuleApiModel> Rules { get; set; } = new List<PerDiemPolicyRuleApiModel>();
    }

    public class PerDiemPolicyDestinationApiModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int CurrencyId { get; set; }

        public bool Active { get; set; }

        public bool Deleted { get; set; }

        public IEnumerable<PerDiemPolicyDestinationPeriodApiModel> DestinationPeriods { get; set; } = new List<PerDiemPolicyDestinationPeriodApiModel>();
    }

    public class PerDiemPolicyDestinationPeriodApiModel
    {
        public int Id { get; set; }

        public DateTime StartDate { get; set; }

        /// <summary>
        /// Nullable, unlike StartDate, so a period can have a start without an end.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public IEnumerable<PerDiemPolicyDestinationPeriodItemApiModel> PerDiemItems { get; set; } = new List<PerDiemPolicyDestinationPeriodItemApiModel>();
    }
}
