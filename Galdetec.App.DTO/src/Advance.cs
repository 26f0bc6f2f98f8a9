/*
 * Holds one cash advance as it moves between the app and the server: ids, status and workflow
 * step, dates, dynamic field values and per-currency exchange entries. Two values are computed and
 * read-only: an identifier that falls back to the repository id, and an amount string formatted
 * for display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Galdetec.App.DTO {
	public class Advance : BaseModel {
		public int AdvanceId { get; set; }
		public string Name { get; set; }
		public string Amount { get; set; }
		public int AdvanceDetailId { get; set; }
		public int UserId { get; set; }
		public int? ReportId { get; set; }
		public string ReportName { get; set; }
		public decimal TotalAmount { get; set; }
		public string AmountStr { get { return GetAdvanceAmountStr(); } }
		public string Sign { get; set; }
		public int DecimalNumbers { get; set; }
		public int CurrencyId { get; set; }
		public int StatusId { get; set; }
		public int? WorkflowId { get; set; }
		public int? StepId { get; set; }
		public DateTime? RequestDate { get; set; }
		public DateTime? PickUpDate { get; set; }
		public string Comments { get; set; }
		public int? DaysTrip { get; set; }
		public decimal? DailyAmount { get; set; }
		public IEnumerable<DynamicFieldValue> DynamicFieldValues { get; set; }
		public IEnumerable<AdvanceForeignExchange> Currencies { get; set; }
		public string RejectReason { get; set; }
		public string Seed { get; set; }
		public bool IsToReview { get; set; }

		/// <summary>
		/// Yields AdvanceId, or IdRepository from BaseModel while AdvanceId is still 0.
		/// </summary>
		public int AdvanceIdentifier {
			get {
				return this.AdvanceId == 0 ? this.IdRepository : this.AdvanceId;
			}
		}

		/// <summary>
		/// Builds a format like "$" + "{0:N2}" from Sign and DecimalNumbers, then formats under the
		/// current culture, so in en-US an amount of 1234.5 gives "$1,234.50". When there is
		/// exactly one currency entry, its Target amount replaces TotalAmount unless Target or its
		/// Amount is null.
		/// </summary>
		private string GetAdvanceAmountStr() {
			var format = Sign + "{0:N" + DecimalNumbers.ToString() + "}";
			var amount = TotalAmount;

			if (Currencies != null && Currencies.Count() == 1) {
				var target = Currencies.First().Target;
				amount = target?.Amount ?? TotalAmount;
			}

			return string.Format(CultureInfo.CurrentCulture, format, amount);
		}
	}
}
