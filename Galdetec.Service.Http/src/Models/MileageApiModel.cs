using System.Collections.Generic;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// Mileage expense detail. It adds the group, route, map and itinerary to the expense summary.
    /// </summary>
    public class MileageApiModel : SummarizedExpenseApiModel
    {
        /// <summary>
        /// Gets or sets the id mileage group id.
        /// </summary>
        public int? MileageGroupId { get; set; }

        /// <summary>
        /// Gets or sets the id of the rute.
        /// </summary>
        public int? RouteId { get; set; }

        /// <summary>
        /// Gets or sets the mileage ammount.
        /// </summary>
        public decimal MileageAmount { get; set; }

        /// <summary>
        /// Gets or sets the map.
        /// </summary>
        public string MapUrl { get; set; }

        /// <summary>
        /// Gets or sets the formula.
        /// </summary>
        public string Formula { get; set; }

        /// <summary>
        /// Gets or sets the mileage expense itinerary.
        /// </summary>
        public IEnumerable<MileageItineraryApiModel> MileageItinerary { get; set; }
    }
}
