using System.Collections.Generic;

namespace Galdetec.App.DTO {
	/// <summary>
	/// MileageAmount is kept apart from the base expense amount. Formula is text describing how it
	/// was derived.
	/// </summary>
	public class Mileage : SummarizedExpense {

		/// <summary>
		/// Mileage group id if the mileage expense is from one of the groups
		/// </summary>
		public int? MileageGroupId { get; set; }

		/// <summary>
		/// Route's id that represents the mileage route
		/// </summary>
		public int? RouteId { get; set; }

		/// <summary>
		/// Amount.
		/// </summary>
		public decimal MileageAmount { get; set; }

		/// <summary>
		/// Map url.
		/// </summary>
		public string MapUrl { get; set; }

		/// <summary>
		/// Amount based on the formula.
		/// </summary>
		public string Formula { get; set; }

		/// <summary>
		/// Mileage expense itinerary
		/// </summary>
		public IEnumerable<MileageItinerary> MileageItinerary { get; set; }
	}
}
