using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using System;
using System.Globalization;

namespace Galdetec.App.DTO {
	/// <summary>
	/// Base report.
	/// </summary>
	/// <seealso cref="Galdetec.App.DTO.BaseModel" />
	public class BaseReport : BaseModel {
		/// <summary>
		/// Repository id
		/// </summary>
		public int RepositoryId { get; set; }

		/// <summary>
		/// External id.
		/// </summary>
		public int ExternalId { get; set; }

		/// <summary>
		/// Report name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Report date.
		/// </summary>
		public DateTime Date { get; set; }

		/// <summary>
		/// UserName of the creator
		/// </summary>
		public string UserName { get; set; }

		/// <summary>
		/// State.
		/// </summary>
		public ReportStateEnum State { get; set; }

		/// <summary>
		/// State description.
		/// </summary>
		public string StateStr { get; set; }

		/// <summary>
		/// Amount.
		/// </summary>
		public string AmmountStr {
			// The same pattern as for advances, with no currency substitution. For example,
			// DecimalNumbers 0 gives "{0:N0}", which rounds for display.
			get {
				var format = Sign + "{0:N" + DecimalNumbers.ToString() + "}";
				var amount = Ammount;

				// The result follows the device's current culture, so separators vary by locale.
				return string.Format(CultureInfo.CurrentCulture, format, amount);
			}
		}

		/// <summary>
		/// Amount.
		/// </summary>
		public decimal Ammount { get; set; }

		/// <summary>
		/// Amount currency sign.
		/// </summary>
		public string Sign { get; set; }

		/// <summary>
		/// Amount decimal numbers.
		/// </summary>
		public int DecimalNumbers { get; set; }

		/// <summary>
		/// True if show clock.
		/// </summary>
		public bool ShowClock { get; set; }

		/// <summary>
		/// True if contains alerts.
		/// </summary>
		public bool HasAlerts { get; set; }

		/// <summary>
		/// Start period
		/// </summary>
		public DateTime? StartPeriod { get; set; }

		/// <summary>
		/// End period
		/// </summary>
		public DateTime? EndPeriod { get; set; }

		/// <summary>
		/// Free text, shown as received.
		/// </summary>
		public string LiquidationResult { get; set; }

		/// <summary>
		/// Uses the server id when one is present; a 0 means the report is local and RepositoryId
		/// applies.
		/// </summary>
		public int ReportIdentifier {
			get {
				return this.ExternalId == 0 ? this.RepositoryId : this.ExternalId;
			}
		}

		/// <summary>
		/// Marks a placeholder entry rather than a real report.
		/// </summary>
		public bool IsFakeRefreshingItem { get; set; }
	}
}
