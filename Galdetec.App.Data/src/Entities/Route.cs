/*
 * Stored route with a local autoincrement key, a separate synchronized Id, a distance and a Hits
 * counter.
 */
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
	public class Route : SynchronizableDataEntity
	{
        [PrimaryKey, AutoIncrement]
        public int IdRepository { get; set; }

        [SynchronizationKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public double Distance { get; set; }
        public int Hits { get; set; }
    }
}
