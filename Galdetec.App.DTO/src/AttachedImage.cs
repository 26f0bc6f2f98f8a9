namespace Galdetec.App.DTO {
	/// <summary>
	/// EntityId and EntityType together identify the owner of the image.
	/// </summary>
	public class AttachedImage : BaseModel {
		public int EntityId { get; set; }

		/// <summary>
		/// The entity type.
		/// </summary>
		public int EntityType { get; set; }

		/// <summary>
		/// Id in SQL.
		/// </summary>
		public int ExternalId { get; set; }

		public string ImagePath { get; set; }

	}
}
