/*
 * Records an expense, by profile and external id, with its SentToAppCenterTime timestamp.
 */
using System;

namespace Galdetec.App.DTO {
	public class ExpenseWaitingToBeProcessedLongTime {
		public int Id { get; set; }
		public int ProfileId { get; set; }
		public string ExternalId { get; set; }
		public DateTime SentToAppCenterTime { get; set; }
	}
}
