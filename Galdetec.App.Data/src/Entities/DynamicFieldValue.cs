/*
 * Stores one value entered for a dynamic field, keyed by an auto-incremented local Id.
 */
using SQLite;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Entities
{
    public class DynamicFieldValue : IDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public string ExternalId { get; set; }
        /// <summary>
        /// Marked Ignore, so it has no column; rows read back carry the enum's default value until
        /// a caller sets it.
        /// </summary>
        [Ignore]
        public DynamicFieldTypeEnum Type { get; set; }
        public int DynamicFieldId { get; set; }
        public string Value { get; set; }
        public string CodeValue { get; set; }
        public string Detail { get; set; }
        public int? ItemId { get; set; }
        public string FieldValue { get; set; }
    }
}
