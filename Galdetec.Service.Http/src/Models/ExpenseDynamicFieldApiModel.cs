using System.Collections.Generic;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Dynamic Field Value Advance API model.
    /// </summary>
    public class ExpenseDynamicFieldApiModel : DynamicFieldApiModel
    {
        /// <summary>
        /// Ids of the categories this field applies to.
        /// </summary>
        public IEnumerable<int> Categories { get; set; }
    }
}
