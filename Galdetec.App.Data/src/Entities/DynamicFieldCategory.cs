/*
 * Persists one row linking a dynamic field to a category within a profile, keyed by an
 * auto-incremented local Id.
 */
using SQLite;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Data.Entities
{
    public class DynamicFieldCategory : IDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public int ProfileId { get; set; }
        public int DynamicFieldId { get; set; }
        public int CategoryId { get; set; }

    }
}
