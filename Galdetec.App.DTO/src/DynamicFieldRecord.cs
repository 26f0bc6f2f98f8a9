namespace Galdetec.App.DTO
{
    /// <summary>
    /// Column of a table (Form) dynamic field.
    /// </summary>
    public class DynamicFieldRecord
    {
        public int Id { get; set; }

        public int ProfileId { get; set; }

        /// <summary>
        /// Owning dynamic field; the API sends records without it.
        /// </summary>
        public int DynamicFieldId { get; set; }

        public string Name { get; set; }

        public bool IsRequired { get; set; }

        public int? DynamicFieldSourceId { get; set; }

        public DynamicFieldTypeEnum Type { get; set; }

        public int Order { get; set; }
    }
}
