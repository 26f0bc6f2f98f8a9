/*
 * Maps route-directions JSON onto classes through Newtonsoft.Json JsonProperty names. A Direction
 * holds routes and a status string. Each route holds legs, bounds and an overview polyline. Each
 * leg holds a distance and steps.
 */
using System.Collections.Generic;
using Galdetec.App.DTO;
using Newtonsoft.Json;

namespace Galdetec.App.DTO {
	public class Direction {
		[JsonProperty("routes")]
		public List<GoogleRoute> Routes { get; set; }

		[JsonProperty("status")]
		public string Status { get; set; }
	}

	public class GoogleRoute {
		[JsonProperty("legs")]
		public List<Leg> Legs { get; set; }

		[JsonProperty("overview_polyline")]
		public OverviewPolyline OverviewPolyline { get; set; }

		[JsonProperty("bounds")]
		public Bounds Bounds { get; set; }
	}

	public class OverviewPolyline {

		[JsonProperty("points")]
		public string Points { get; set; }
	}

	/// <summary>
	/// The northeast and southwest corners reuse StepLocation, the same latitude and longitude type
	/// used for step endpoints.
	/// </summary>
	public class Bounds {
		[JsonProperty("northeast")]
		public StepLocation NorthEast { get; set; }

		[JsonProperty("southwest")]
		public StepLocation SouthWest { get; set; }
	}

	public class Leg {
		[JsonProperty("distance")]
		public Distance Distance { get; set; }

		[JsonProperty("steps")]
		public List<Step> Steps { get; set; }
	}

	/// <summary>
	/// Value is the number and Text its display form; both come as the JSON sends them.
	/// </summary>
	public class Distance {
		[JsonProperty("text")]
		public string Text { get; set; }

		[JsonProperty("value")]
		public int Value { get; set; }
	}

	/// <summary>
	/// Each step carries its own polyline. Like the overview polyline, its points stay an encoded
	/// string that nothing here decodes.
	/// </summary>
	public class Step {
		[JsonProperty("start_location")]
		public StepLocation StartLocation { get; set; }

		[JsonProperty("end_location")]
		public StepLocation EndLocation { get; set; }

		[JsonProperty("polyline")]
		public PolylinePoints PolylinePoints { get; set; }
	}

	public class StepLocation {
		[JsonProperty("lat")]
		public double Latitude { get; set; }

		[JsonProperty("lng")]
		public double Longitude { get; set; }
	}

	public class PolylinePoints {
		[JsonProperty("points")]
		public string Points { get; set; }
	}
}
