/*
 * A per diem policy destination, with its currency, active and deleted flags and a hit count, owns
 * periods, and each period owns items. Both collections default to empty lists rather than null. A
 * period has a required StartDate, while its EndDate may be null.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.App.DTO {
	public class PerDiemPolicyDestination {
		public int Id { get; set; }
		public int PerDiemPolicyId { get; set; }
		public int IdProfile { get; set; }
		public int UserId { get; set; }
		public string Name { get; set; }
		public int CurrencyId { get; set; }
		public bool Active { get; set; }
		public bool Deleted { get; set; }
		public int Hits { get; set; }
		public IEnumerable<PerDiemPolicyDestinationPeriod> Periods { get; set; } = new List<PerDiemPolicyDestinationPeriod>();
	}

	public class PerDiemPolicyDestinationPeriod {
		public int Id { get; set; }
		public int PerDiemPolicyDestinationId { get; set; }
		public int IdProfile { get; set; }
		public int UserId { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime? EndDate { get; set; }
		public IEnumerable<PerDiemPolicyDestinationPeriodItem> Items { get; set; } = new List<PerDiemPolicyDestinationPeriodItem>();
	}
}
