/*
 * Links nested custom fields: a root entry names the field, its root field and node, and a
 * next-child entry names the next field and parent node.
 */
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.Service.Http.Models
{
    public class NestedCustomFieldNextChildApiModel : BaseApiModel
    {
        public int NextCustomfieldId { get; set; }

        public int NextParentNodeId { get; set; }

        /// <summary>
        /// ItemsToShow starts empty, not null, here and in the root class.
        /// </summary>
        public IEnumerable<int> ItemsToShow { get; set; } = Enumerable.Empty<int>();
    }

    public class NestedCustomFieldRootConfigurationApiModel : BaseApiModel
    {
        public int NestedCustomFieldId { get; set; }

        public int RootCustomFieldId { get; set; }

        public int NodeId { get; set; }

        public IEnumerable<int> ItemsToShow { get; set; } = Enumerable.Empty<int>();
    }
}
