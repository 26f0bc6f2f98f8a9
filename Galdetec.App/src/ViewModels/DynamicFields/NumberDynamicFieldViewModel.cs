/*
 * Holds a whole-number field: the initial text value is parsed into a nullable long, and the value
 * is written back as its decimal string, or null when empty.
 */
using System;
using Galdetec.App.DTO;

namespace Galdetec.App.ViewModels.DynamicFields
{
	public class NumberDynamicFieldViewModel : DynamicFieldViewModel
	{
		private long? _value;
		public long? Value
		{
			get => _value;
			set
			{
				if (Equals(Value, value))
					return;

				_value = value;
				OnPropertyChanged(nameof(Value));
			}
		}

		public NumberDynamicFieldViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, bool isEditable)
			: base(dynamicField, dynamicFieldValue, true, isEditable)
		{
			var strValue = GetInitialValue(dynamicField.DefaultValue);
			if (string.IsNullOrWhiteSpace(strValue))
			{
				Value = null;
			}
			else
			{
				// A failed parse leaves 0, so text such as "abc" becomes 0 while blank text stays
				// null. The text "42" gives 42.
				long.TryParse(strValue, out var longValue);
				Value = longValue;
			}
		}

		public override DynamicFieldValue GetDynamicFieldValue(string externalId)
		{
			DynamicFieldValue.ExternalId = externalId;
			// Null is stored when no number was entered, rather than an empty string.
			DynamicFieldValue.Value = Value.HasValue ? Convert.ToString(Value.Value) : null;
			return DynamicFieldValue;
		}

		public override DynamicFieldValue GetDynamicFieldValue()
		{
			DynamicFieldValue.Value = Value.HasValue ? Convert.ToString(Value.Value) : null;
			return DynamicFieldValue;
		}
	}
}
