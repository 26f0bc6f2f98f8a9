/*
 * Extends SummarizedExpense with optional group and route ids, the mileage amount, a map URL, a
 * formula string and an ignored itinerary collection.
 */
using System.Collections.Generic;

namespace Galdetec.App.Data.Entities
{
    public class Mileage : SummarizedExpense
    {
        public int? MileageGroupId { get; set; }

        public int? RouteId { get; set; }

        public decimal MileageAmount { get; set; }

        public string MapUrl { get; set; }
        public string Formula { get; set; }

        /// <summary>
        /// Not persisted; stops are stored as MileageItinerary rows.
        /// </summary>
        [SQLite.Ignore]
        public IEnumerable<MileageItinerary> MileageItinerary { get; set; }
    }
}
