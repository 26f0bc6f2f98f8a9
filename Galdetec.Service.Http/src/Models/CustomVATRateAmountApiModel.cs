/*
 * Holds one custom VAT rate applied to an expense, with its amount and percentage.
 */
namespace Galdetec.Service.Http.Models
{
    public class CustomVATRateAmountApiModel
    {
        public int CustomVATRateId { get; set; }

        public string CustomVATRateName { get; set; }

        public decimal Amount { get; set; }

        public decimal Percentage { get; set; }
    }
}
