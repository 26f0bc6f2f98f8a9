/*
 * Stores a language's name and code locally, with the auto-incremented IdRepository separate from
 * the Id tagged as synchronization key.
 */
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class Language : SynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        [SynchronizationKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
