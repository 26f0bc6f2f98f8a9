namespace Galdetec.App.DTO {
	/// <summary>
	/// Dynamic field item
	/// </summary>
	public class DynamicFieldItem : BaseModel {
		/// <summary>
		/// Entity id
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Id for the cache in the mobile
		/// </summary>
		public string ExternalId { get; set; }

		/// <summary>
		/// Dynamic field id
		/// </summary>
		public int DynamicFieldId { get; set; }

		/// <summary>
		/// Value in list
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// External system code
		/// </summary>
		public string CodeValue { get; set; }

		/// <summary>
		/// Detail required if its true
		/// </summary>
		public bool IsDetailRequired { get; set; }

		/// <summary>
		/// Disable if its true
		/// </summary>
		public bool IsDisabled { get; set; }
		
		/// <summary>
		/// Field hits
		/// </summary>
		public int Hits { get; set; }

		/// <summary>
		/// User id
		/// </summary>
		public int UserId { get; set; }

		/// <summary>
		/// Defines the order on which the items should be shown on the app
		/// </summary>
		public int? Order { get; set; }

		/// <summary>
		/// An item can be marked as default
		/// </summary>
		public bool Default { get; set; }
	}
}
