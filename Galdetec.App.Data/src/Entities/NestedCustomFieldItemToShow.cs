/*
 * Persists one item id to show under a root custom field for a profile, so each item needs its own
 * row.
 */
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Data.Entities
{
    public class NestedCustomFieldItemToShow : IDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public int ProfileId { get; set; }
        public int RootCustomFieldId { get; set; }
        public int ItemToShowId { get; set; }
    }
}
