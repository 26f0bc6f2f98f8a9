/*
 * Maps a nested custom field to its root field and node for a profile, keyed by an
 * auto-incremented local Id.
 */
using Galdetec.App.Core.Infrastructure;
using SQLite;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.Data.Entities
{
    public class NestedCustomFieldRootConfiguration : IDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public int ProfileId { get; set; }
        public int NestedCustomFieldId { get; set; }
        public int RootCustomFieldId { get; set; }
        public int NodeId { get; set; }

        /// <summary>
        /// Not a column; it defaults to an empty sequence so callers can enumerate it without a
        /// null check.
        /// </summary>
        [Ignore]
        public IEnumerable<int> ItemsToShow { get; set; } = Enumerable.Empty<int>();
    }
}
