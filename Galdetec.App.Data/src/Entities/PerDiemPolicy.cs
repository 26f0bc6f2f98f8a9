/*
 * Holds a per-diem policy keyed for synchronization by the string ExternalId, with its
 * destinations and rules kept in ignored collections.
 */
using Galdetec.App.Core.Synchronization;
using System.Collections.Generic;

namespace Galdetec.App.Data.Entities
{
    public class PerDiemPolicy : SynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }

        [SynchronizationKey]
        public string ExternalId { get; set; }
        public int Id { get; set; }
        public bool Active { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public int Hits { get; set; }

        /// <summary>
        /// Neither collection has a column; each child type stores a PerDiemPolicyId and is
        /// persisted as its own rows.
        /// </summary>
        [SQLite.Ignore]
        public IEnumerable<PerDiemPolicyDestination> Destinations { get; set; }

        [SQLite.Ignore]
        public IEnumerable<PerDiemPolicyRule> Rules { get; set; }
    }
}
