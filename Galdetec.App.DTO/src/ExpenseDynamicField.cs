/*
 * Dynamic field subclass that adds the ids of categories linked to it.
 */
using System.Collections.Generic;

namespace Galdetec.App.DTO {
	public class ExpenseDynamicField : DynamicField {
		public IEnumerable<int> Categories { get; set; }
	}
}
