/*
 * Stores one stop of a mileage itinerary, tied to its mileage by MileageExternalId and
 * synchronized by MileageItineraryId.
 */
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class MileageItinerary : SynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        [SynchronizationKey]
        public int MileageItineraryId { get; set; }

        public string MileageExternalId { get; set; }

        public string Location { get; set; }

        /// <summary>
        /// No uniqueness or sequence among stops is enforced here.
        /// </summary>
        public int Order { get; set; }
    }
}
