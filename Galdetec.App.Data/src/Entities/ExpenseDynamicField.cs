/*
 * Extends DynamicField with tip and deductibility flags and an ignored, unpersisted list of
 * category ids.
 */
using System.Collections.Generic;

namespace Galdetec.App.Data.Entities
{
    public class ExpenseDynamicField : DynamicField
    {
        [SQLite.Ignore]
        public IEnumerable<int> Categories { get; set; }

        public bool IsTip { get; set; }

        public bool? IsDeductible { get; set; }
    }
}
