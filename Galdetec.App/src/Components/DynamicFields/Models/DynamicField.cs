/*
 * Plain data model for one dynamic form field: its type, id, name, value, description, required
 * flag, category and optional items.
 */
using System.Collections.Generic;

namespace Galdetec.App.Components.DynamicFields.Models
{
    public class DynamicField
    {
        public DynamicFieldTypeEnum Type { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }

        public bool IsRequired { get; set; }

        public int IdCategory { get; set; }

        /// <summary>
        /// Null by default; DynamicFieldViewModel copies these into its picker only when this is
        /// set.
        /// </summary>
        public IEnumerable<DynamicFieldItem> Items { get; set; } = null;
    }
}
