/*
 * Describes nested custom fields, where one field's choice selects the next field and which of its
 * items show. The root configuration ties a nested field to its root field and starting node. A
 * next-child entry names the following field and parent node. Both ItemsToShow sequences default
 * to empty, so they can be enumerated without a null check unless someone assigns null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.DTO {
	public class NestedCustomFieldItemToShow {
		public int ProfileId { get; set; }
		public int RootCustomFieldId { get; set; }
		public int ItemToShowId { get; set; }
	}

	public class NestedCustomFieldNextChild {
		public int NextCustomfieldId { get; set; }
		public int NextParentNodeId { get; set; }
		public IEnumerable<int> ItemsToShow { get; set; } = Enumerable.Empty<int>();
	}

	public class NestedCustomFieldRootConfiguration {
		public int ProfileId { get; set; }
		public int NestedCustomFieldId { get; set; }
		public int RootCustomFieldId { get; set; }
		public int NodeId { get; set; }
		public IEnumerable<int> ItemsToShow { get; set; } = Enumerable.Empty<int>();
	}

	/// <summary>
	/// A chosen value forms a chain through Child, one link per node level, and it ends where Child
	/// is null.
	/// </summary>
	public class NestedFieldValue {
		public int CustomFieldId { get; set; }
		public int? AssignmentObjectId { get; set; }
		public string Value { get; set; }
		public string CodeValue { get; set; }
		public string Detail { get; set; }
		public int NestedFieldNodeLevel { get; set; }
		public int NestedFieldNodeId { get; set; }
		public NestedFieldValue Child { get; set; }
	}
}
