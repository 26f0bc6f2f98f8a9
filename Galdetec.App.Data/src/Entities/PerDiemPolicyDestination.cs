/*
 * Stores a per-diem destination for a policy, with currency, active and deleted flags and a Hits
 * counter, under an auto-incremented IdRepository.
 */
using Galdetec.App.Core.Infrastructure;
using System.Collections.Generic;

namespace Galdetec.App.Data.Entities
{
    public class PerDiemPolicyDestination : IDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        public int Id { get; set; }
        public int IdProfile { get; set; }
        public int PerDiemPolicyId { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public int CurrencyId { get; set; }
        public bool Active { get; set; }
        public bool Deleted { get; set; }
        public int Hits { get; set; }

        /// <summary>
        /// Ignored by SQLite; periods carry PerDiemPolicyDestinationId and are stored as their own
        /// rows.
        /// </summary>
        [SQLite.Ignore]
        public IEnumerable<PerDiemPolicyDestinationPeriod> Periods { get; set; }
    }
}
