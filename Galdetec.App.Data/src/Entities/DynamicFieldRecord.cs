/*
 * Holds a dynamic field definition per profile, with IdRepository as the local auto-incremented
 * key and Id and DynamicFieldId carried as plain values.
 */
using SQLite;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Entities
{
    public class DynamicFieldRecord : IDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int IdRepository { get; set; }
        public int DynamicFieldId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsRequired { get; set; }
        /// <summary>
        /// Nullable, unlike the other ids here, so a record can be stored without a source id.
        /// </summary>
        public int? DynamicFieldSourceId { get; set; }
        public DynamicFieldTypeEnum Type { get; set; }
        public int Order { get; set; }
        public int ProfileId { get; set; }

    }
}
