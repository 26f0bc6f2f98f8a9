/*
 * Holds a single free-text dynamic field. The constructor copies the filter flag and the initial
 * text from the field definition. GetDynamicFieldValue writes the text onto the shared
 * DynamicFieldValue and stores null instead of an empty or whitespace-only string.
 */
using System;
using Galdetec.App.DTO;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class TextDynamicFieldViewModel : DynamicFieldViewModel
    {
        private bool _isFilterable;
        private string _value;

        public bool IsFilterable
        {
            get { return _isFilterable; }
            set
            {
                if (_isFilterable == value)
                {
                    return;
                }

                _isFilterable = value;
                OnPropertyChanged(nameof(IsFilterable));
            }
        }

        public string Value
        {
            get { return _value; }
            set
            {
                if (string.Equals(_value, value, StringComparison.Ordinal))
                {
                    return;
                }

                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        public TextDynamicFieldViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue,
            bool isEditable) : base(dynamicField, dynamicFieldValue, true, isEditable)
        {
            IsFilterable = dynamicField.IsFilterable;
            Value = GetInitialValue(dynamicField.DefaultValue);
        }
        /// <summary>
        /// Sets ExternalId as well as the value; the parameterless overload below leaves ExternalId
        /// unchanged.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;
            DynamicFieldValue.Value = string.IsNullOrWhiteSpace(Value) ? null : Value;
            return DynamicFieldValue;
        }

        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = string.IsNullOrWhiteSpace(Value) ? null : Value;
            return DynamicFieldValue;
        }
    }
}
