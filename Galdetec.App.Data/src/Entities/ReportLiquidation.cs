/*
 * Stores per-currency settlement totals for a report, with amounts to return and to receive and an
 * optional liquidation exchange rate.
 */
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class ReportLiquidation : SynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        string _syncId { get; set; }
        /// <summary>
        /// SyncId is always derived from ReportId and CurrencyId, so ReportId 40 with CurrencyId 3
        /// gives "40-3"; assignments through the setter are discarded.
        /// </summary>
        [SynchronizationKey]
        public string SyncId
        {
            get
            {
                _syncId = $"{ReportId}-{CurrencyId}";
                return _syncId;
            }
            set
            {
                _syncId = $"{ReportId}-{CurrencyId}";
            }
        }
        public int ReportId { get; set; }
        public int CurrencyId { get; set; }
        public string CurrencyCode { get; set; }
        public string CurrencySign { get; set; }
        public int DecimalNumbers { get; set; }
        public decimal ToReturn { get; set; }
        public decimal ToReceive { get; set; }
        public decimal? ExchangeRateLiquidation { get; set; }
    }
}
