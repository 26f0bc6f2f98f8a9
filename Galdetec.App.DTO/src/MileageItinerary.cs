namespace Galdetec.App.DTO {
	/// <summary>
	/// Mileage expense itinerary.
	/// </summary>
	public class MileageItinerary : BaseModel {

		/// <summary>
		/// Entity Id
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Id of Itinerary
		/// </summary>>
		public int MileageItineraryId { get; set; }

		/// <summary>
		/// Mileage external Id
		/// </summary>
		public string MileageExternalId { get; set; }

		/// <summary>
		/// Address for a Itinerary
		/// </summary>
		public string Location { get; set; }

		/// <summary>
		/// Order number in the Itinerary
		/// </summary>
		public int Order { get; set; }
	}
}
