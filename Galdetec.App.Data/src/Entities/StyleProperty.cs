/*
 * Style key–value row that, unlike Style, has a local autoincrement key and a separate integer Id
 * for synchronization.
 */
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class StyleProperty : SynchronizableDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int IdRepository { get; set; }

        [SynchronizationKey]
        public int Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
