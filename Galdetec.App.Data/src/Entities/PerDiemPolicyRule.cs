/*
 * Stores one rule of a per-diem policy: a percentage, an operator string, a TimeSpan threshold and
 * a rule type id.
 */
using Galdetec.App.Core.Infrastructure;
using System;

namespace Galdetec.App.Data.Entities
{
    public class PerDiemPolicyRule : IDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        public int Id { get; set; }
        public int IdProfile { get; set; }
        public int UserId { get; set; }
        public int PerDiemPolicyId { get; set; }
        public decimal Percentage { get; set; }
        /// <summary>
        /// Kept as free text; this type performs no comparison with it.
        /// </summary>
        public string Operator { get; set; }
        public TimeSpan Threshold { get; set; }
        public int RuleTypeId { get; set; }
    }
}
