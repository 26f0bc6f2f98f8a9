/*
 * Groups a set of filterable items, empty by default, with a flag that more items exist.
 */
using System.Collections.Generic;

namespace Galdetec.App.Components
{
    public class FilterableItemSearch
    {

        public bool HasMoreItems { get; set; }
        public IEnumerable<FilterableItem> Items { get; set; } = new List<FilterableItem>();

    }
}
