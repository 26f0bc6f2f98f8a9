using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Mileage expense itinerary API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class MileageItineraryApiModel
    {
        /// <summary>
        /// Gets or sets the mobile id.
        /// </summary>
        public int MileageItineraryId { get; set; }

        /// <summary>
        /// Gets or sets the waypoint expense_external_id.
        /// </summary>
        public string MileageExternalId { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        public int Order { get; set; }
    }
}
