/*
 * Stores one currency exchange entry of an advance as a SQLite row. AdvanceId links it to the
 * advance, and AdvanceForeignExchangeId matches it during synchronization.
 */
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class AdvanceForeignExchange : SynchronizableDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int IdRepository { get; set; }

        /// <summary>
        /// Identity used for synchronization, separate from the local auto-increment IdRepository.
        /// </summary>
        [SynchronizationKey]
        public int AdvanceForeignExchangeId { get; set; }

        public int AdvanceId { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// The rate and the three amounts are nullable, so a row can lack any of these conversion
        /// values.
        /// </summary>
        public decimal? ExchangeRate { get; set; }

        public int BaseCurrencyId { get; set; }

        public decimal? BaseAmount { get; set; }

        public int SourceCurrencyId { get; set; }

        public decimal? SourceAmount { get; set; }

        public int TargetCurrencyId { get; set; }

        public decimal? TargetAmount { get; set; }
    }
}
