/*
 * A page of dynamic field items; Items starts empty rather than null, and HasMoreItems flags
 * further results.
 */
using System.Collections.Generic;

namespace Galdetec.Service.Http.Models
{
    public class DynamicFieldItemSearchApiModel
    {
        public bool HasMoreItems { get; set; }

        public IList<DynamicFieldItemApiModel> Items { get; set; } = new List<DynamicFieldItemApiModel>();
    }
}
