/*
 * Stores a report rule name and Hits counter, with a local auto-incremented key separate from the
 * synchronization key Id.
 */
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class ReportRule : SynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        [SynchronizationKey]
        public int Id { get; set; }
        public string RuleName { get; set; }
        public int Hits { get; set; }
    }
}
