/*
 * Stores a mileage group's name and Hits counter, with a local auto-incremented key apart from the
 * synchronization key Id.
 */
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class MileageGroup : SynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        [SynchronizationKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public int Hits { get; set; }
    }
}
