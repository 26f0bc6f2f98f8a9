using System;
using System.Collections.Generic;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;

namespace Galdetec.App.DTO {
	/// <summary>
	/// Dynamic field entity for Advance and Expense
	/// </summary>
	/// <seealso cref="Galdetec.App.DTO.BaseModel" />
	public class DynamicField : BaseModel {
		/// <summary>
		/// Id of the dynamic field 
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Field labelling name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Form description displayed on fields
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Dynamic Field type.
		/// </summary>
		public DynamicFieldTypeEnum Type { get; set; }

		/// <summary>
		/// Default value of the field
		/// </summary>
		public string DefaultValue { get; set; }

		/// <summary>
		/// Determines if the field is mandatory or not, only enables text and Numeric fieldtype
		/// </summary>
		public bool IsRequired { get; set; }

		/// <summary>
		/// Defines the order on which the fields should be shown on the app
		/// </summary>
		public int? Order { get; set; }

		/// <summary>
		/// Defines if the field should show a value box to allow the user to filter the report list by the field value
		/// </summary>
		public bool IsFilterable { get; set; }

		/// <summary>
		/// Regular expression to validate the info, for type string
		/// </summary>
		public string ValidationExpression { get; set; }

		/// <summary>
		/// List of items to select when the type is set to list
		/// </summary>
		public IEnumerable<DynamicFieldRecord> Records { get; set; }

		/// <summary>
		/// Items is separate from Records and is not documented.
		/// </summary>
		public IEnumerable<DynamicFieldItem> Items { get; set; }

		/// <summary>
		/// Defines if the dynamic custom field is the tip
		/// </summary>
		public bool IsTip { get; set; }

		/// <summary>
		/// Defines if the dynamic custom field is the Deductible
		/// </summary>
		public bool? IsDeductible { get; set; }

		/// <summary>
		/// User id
		/// </summary>
		public int UserId { get; set; }

		/// <summary>
		/// DynamicFieldEntityTypeEnum.
		/// </summary>
		public DynamicFieldEntityTypeEnum EntityType { get; set; }

		/// <summary>
		/// NestedFieldValue.
		/// </summary>
		public NestedCustomFieldRootConfiguration NestedCustomFieldRootConfiguration { get; set; }
	}
}
