namespace Galdetec.App.DTO {
	/// <summary>
	/// Dynamic field category: define relation between dynamic field and category
	/// </summary>
	public class DynamicFieldCategory {
		/// <summary>
		/// Entity id
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// User profile Id
		/// </summary>
		public int ProfileId { get; set; }

		/// <summary>
		/// Dynamic field id
		/// </summary>
		public int DynamicFieldId { get; set; }

		/// <summary>
		/// Category Id
		/// </summary>
		public int CategoryId { get; set; }
	}
}
