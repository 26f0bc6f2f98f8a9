using System;
using Galdetec.App.DTO.Enum;

namespace Galdetec.App.DTO {
	/// <summary>
	/// ExternalId is a string key for local caching, distinct from the integer Id.
	/// </summary>
	public class DynamicFieldValue : BaseModel {

		/// <summary>
		/// Entity id.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Id for the cache in the mobile
		/// </summary>
		public string ExternalId { get; set; }

		/// <summary>
		/// Dynamic Field type.
		/// </summary>
		public DynamicFieldTypeEnum Type { get; set; }

		/// <summary>
		/// Dynamic Field Id.
		/// </summary>
		public int DynamicFieldId { get; set; }

		/// <summary>
		/// Value.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		///  code value used in external system
		/// </summary>
		public string CodeValue { get; set; }

		/// <summary>
		///  Description detail
		/// </summary>
		public string Detail { get; set; }

		/// <summary>
		/// Id of ProjectId/Job/other Items created by user dynamically in DynamicFieldItems table
		/// </summary>
		public int? ItemId { get; set; }

		/// <summary>
		/// Field Value
		/// </summary>
		public string FieldValue { get; set; }
	}
}
