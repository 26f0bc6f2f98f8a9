using System.Collections.Generic;

namespace Galdetec.App.DTO {
	/// <summary>
	/// ImpersonatorUserId acts on behalf of ImpersonatedUserId. The Galdetec user id is a separate
	/// identifier.
	/// </summary>
	public class ImpersonatedUser : BaseModel {
		public int ExternalId { get; set; }
		public int ImpersonatorUserId { get; set; }
		public int ImpersonatedUserId { get; set; }
		public int ImpersonatedGaldetecUserId { get; set; }
		public string Name { get; set; }
		public string CompanyName { get; set; }
		/// <summary>
		/// True when the delegation spans environments.
		/// </summary>
		public bool IsCrossEnvironmentDelegation { get; set; }
		public IEnumerable<int> UserGroup { get; set; }
	}

	/// <summary>
	/// Lighter list form. IsDisabled marks entries that cannot be chosen.
	/// </summary>
	public class ImpersonatedUserItemList {
		public int ImpersonatedUserId { get; set; }
		public string Name { get; set; }
		public string CompanyName { get; set; }
		public bool IsDisabled { get; set; }
	}
}
