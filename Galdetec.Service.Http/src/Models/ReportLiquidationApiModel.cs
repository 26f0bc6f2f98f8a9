/*
 * Per-currency settlement line of a report, with amounts to return and to receive and an optional
 * exchange rate for the liquidation.
 */
namespace Galdetec.Service.Http.Models
{
    public class ReportLiquidationApiModel : BaseApiModel
    {
        public int ReportId { get; set; }

        public CurrencyApiModel Currency { get; set; }

        public decimal ToReturn { get; set; }

        public decimal ToReceive { get; set; }

        public decimal? ExchangeRateLiquidation { get; set; }
    }
}
