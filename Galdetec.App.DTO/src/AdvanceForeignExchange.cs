/*
 * Describes a currency conversion for an advance: an optional exchange rate plus three
 * currency-and-amount pairs named Base, Source and Target.
 */
namespace Galdetec.App.DTO
{
    public class AdvanceForeignExchange
    {
        /// <summary>
        /// Creates all three amounts up front so they start non-null. Advance reads Target.Amount
        /// when it is the only entry, and falls back to TotalAmount if that Amount is null.
        /// </summary>
        public AdvanceForeignExchange()
        {
            Base = new AdvanceAmount();
            Source = new AdvanceAmount();
            Target = new AdvanceAmount();
        }

        public int AdvanceForeignExchangeId { get; set; }
        public int AdvanceId { get; set; }
        public bool Active { get; set; }
        public decimal? ExchangeRate { get; set; }
        public AdvanceAmount Base { get; set; }
        public AdvanceAmount Source { get; set; }
        public AdvanceAmount Target { get; set; }
    }

    public class AdvanceAmount
    {
        public int CurrencyId { get; set; }
        public decimal? Amount { get; set; }
    }
}
