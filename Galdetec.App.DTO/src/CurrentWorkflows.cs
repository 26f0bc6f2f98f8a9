/*
 * Wraps a set of workflow ids, which the constructor starts as an empty list rather than null.
 */
using System.Collections.Generic;

namespace Galdetec.App.DTO
{
    public class CurrentWorkflows
    {
        public CurrentWorkflows()
        {
            this.WorkflowIds = new List<int>();
        }

        public IEnumerable<int> WorkflowIds { get; set; }
    }
}
