/*
 * Data for custom VAT rates, keyed by CustomVATRateId: links from rates to categories, percentages
 * that start on a given date, and amounts tied to an external id string. CustomVatRateView is the
 * display form.
 */
namespace Galdetec.App.DTO {
	public class CustomVATRateCategory {
		public int Id { get; set; } 
		public int IdProfile { get; set; }
		public int CustomVATRateId { get; set; } 
		public int CategoryId { get; set; }
		public bool Default { get; set; }
    }

    public class CustomVATRatePeriod {
        public int IdProfile { get; set; }
		public int CustomVATRateId { get; set; }
        public decimal Percentage { get; set; }
        public System.DateTime StartDate { get; set; }
    }

	public class CustomVATRateAmount {
		public int Id { get; set; }
		public string ExternalId { get; set; }
		public int CustomVATRateId { get; set; }
		public decimal Amount { get; set; }
	}

	/// <summary>
	/// Carries each value twice, as a number and as preformatted text; nothing here derives one
	/// from the other, so whoever fills the view must keep each pair in step.
	/// </summary>
	public class CustomVatRateView {
		public int CustomVatRateId {get;set;}
		public string RateName { get; set; }
		public string PercentageStr { get; set; }
		public decimal Percentage { get; set; } 
		public decimal TaxAmount { get; set; }
		public string TaxAmountStr { get; set; }
		public string CurrencyCode { get; set; }
		public bool Default { get; set; }
		public bool IsVATExemptAmount { get; set; }
	}
}
