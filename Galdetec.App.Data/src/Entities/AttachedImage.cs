/*
 * Records the file path of an image attached to an entity, identified by EntityId, an integer
 * EntityType and an ExternalId.
 */
using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class AttachedImage : IDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int EntityId { get; set; }

        public int EntityType { get; set; }

        public int ExternalId { get; set; }

        public string ImagePath { get; set; }
    }
}
