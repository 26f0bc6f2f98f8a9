/*
 * A batch of dynamic field items with a flag for whether more exist.
 */
using System.Collections.Generic;

namespace Galdetec.App.DTO
{
    public class DynamicFieldItemSearch
    {
        public IList<DynamicFieldItem> Items { get; set; }
        public bool HasMoreItems { get; set; }
    }
}
