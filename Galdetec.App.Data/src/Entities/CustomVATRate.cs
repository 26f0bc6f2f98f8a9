/*
 * Stores a synchronized custom VAT rate, keyed locally by IdRepository and matched by Id.
 */
using Galdetec.App.Core.Synchronization;
using System.Collections.Generic;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class CustomVATRate : SynchronizableDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int IdRepository { get; set; }

        [SynchronizationKey]
        public int Id { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// These collections are not SQLite columns; the CustomVATRateCategory and
        /// CustomVATRatePeriod rows refer to a rate through CustomVATRateId.
        /// </summary>
        [Ignore]
        public IEnumerable<int> CategoryIds { get; set; }

        public string Code { get; set; }

        [Ignore]
        public IEnumerable<int> DefaultCategoryIds { get; set; }

        [Ignore]
        public IEnumerable<CustomVATRatePeriod> Periods { get; set; }

        public string Name { get; set; }
    }
}
