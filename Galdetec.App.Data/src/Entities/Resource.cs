/*
 * Key–value resource row whose string Key is both the SQLite primary key and the synchronization
 * key.
 */
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class Resource : SynchronizableDataEntity
    {
        [PrimaryKey, SynchronizationKey]
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
