/*
 * Holds a synchronized currency row, keyed locally by IdRepository and matched by Id during
 * synchronization. It carries the code, sign, number of decimal places and an optional exchange
 * rate.
 */
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class Currency : SynchronizableDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int IdRepository { get; set; }

        [SynchronizationKey]
        public int Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Sign { get; set; }

        public int DecimalNumbers { get; set; }

        public int Hits { get; set; }

        public decimal? ExchangeRate { get; set; }
    }
}
