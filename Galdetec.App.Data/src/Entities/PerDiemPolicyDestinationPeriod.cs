/*
 * Defines the two lower levels of the per-diem policy tree: a dated period under a destination,
 * and the amount items inside a period. Each level is a separate entity with an auto-incremented
 * IdRepository and refers to its parent through an id field. The parent's Items collection is
 * ignored and has no column.
 */
using Galdetec.App.Core.Infrastructure;
using System;
using System.Collections.Generic;

namespace Galdetec.App.Data.Entities
{
    public class PerDiemPolicyDestinationPeriod : IDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        public int Id { get; set; }
        public int IdProfile { get; set; }
        public int UserId { get; set; }
        public int PerDiemPolicyDestinationId { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Nullable, unlike StartDate, so a period can be stored with no end date.
        /// </summary>
        public DateTime? EndDate { get; set; }

        [SQLite.Ignore]
        public IEnumerable<PerDiemPolicyDestinationPeriodItem> Items { get; set; }
    }

    public class PerDiemPolicyDestinationPeriodItem : IDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        public int Id { get; set; }
        public int IdProfile { get; set; }
        public int UserId { get; set; }
        public int PerDiemPolicyDestinationPeriodId { get; set; }
        public string Name { get; set; }
        public string LiteralKey { get; set; }
        /// <summary>
        /// Both bounds are optional TimeSpan values, so an item may have no start time, no end
        /// time, or neither.
        /// </summary>
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public decimal Amount { get; set; }
        public bool ApplyToLastDay { get; set; }
    }
}
