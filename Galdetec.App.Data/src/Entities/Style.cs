/*
 * Key–value style row keyed by its string Key for both storage and synchronization.
 */
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
	public class Style : SynchronizableDataEntity
	{
        [PrimaryKey, SynchronizationKey]
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
