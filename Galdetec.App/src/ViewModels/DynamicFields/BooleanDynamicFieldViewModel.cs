/*
 * Holds a true/false dynamic field value: the constructor parses the field's initial value into
 * Value, and both GetDynamicFieldValue overloads write Value back into the stored field value as
 * text.
 */
using System;
using Galdetec.App.DTO;

using Galdetec.App.Core;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class BooleanDynamicFieldViewModel : DynamicFieldViewModel
    {
        private bool _value;

        public bool Value
        {
            get => this._value;

            set
            {
                if (_value == value) return;

                this._value = value;

                OnPropertyChanged(nameof(Value));
            }
        }
        
        public BooleanDynamicFieldViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, bool isEditable):base(dynamicField, dynamicFieldValue, true, isEditable)
        {
            bool initialValue = false;
            // If the initial value is missing or is not "true" or "false" (case ignored), TryParse
            // fails and Value starts as false.
            bool.TryParse(GetInitialValue(dynamicField.DefaultValue), out initialValue);
            Value = initialValue;
        }
        
        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;

            // Convert.ToString gives "True" or "False", and the constructor's TryParse reads
            // either one back.
            DynamicFieldValue.Value = Convert.ToString(Value);

            return DynamicFieldValue;
        }

        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = Convert.ToString(Value);

            return DynamicFieldValue;
        }
    }
}
