/*
 * Holds a locally stored alert text for a report and an expense, keyed by an auto-incremented
 * RepositoryId.
 */
using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class Alert : IDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int RepositoryId { get; set; }

        public int ReportId { get; set; }

        public int ExpenseId { get; set; }

        public string Description { get; set; }
    }
}
