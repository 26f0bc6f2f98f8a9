/*
 * Base view model for a single dynamic form field. The constructor copies the name, required flag,
 * order, id and validation expression from a DynamicField definition and keeps the stored
 * DynamicFieldValue for subclasses. Every property setter compares against the current value and
 * raises PropertyChanged only when the value really changes. Subclasses supply the field's current
 * value through the abstract GetDynamicFieldValue overloads. HighlightEmptyAndRequired,
 * BuildNestedFieldValue and IsValidNode read that value to flag missing required input, to build
 * nested-field records and to check node validity. GetInitialValue lets a subclass choose between
 * the stored value, a default and an empty string when it loads.
 */
using System;
using System.ComponentModel;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public abstract class DynamicFieldViewModel : INotifyPropertyChanged
    {
        private string _name;
        private bool _isEmptyAndRequired = false;
        private bool _isRequired = false;
        private bool _isValid = false;
        private bool _isEditable = false;
        private int? _order;
        private string _externalId;
        private string _validationExpression = null;
        private bool _hasToLoadFavouriteValue;
        private bool _showBoxView = true;
        /// <summary>
        /// The placeholder text comes from a literal lookup at construction time, so each instance
        /// holds the localized text that was current when it was created.
        /// </summary>
        private string _noSelectedValue = LiteralsHelper.GetLiteral("Picker_NoSelection");
        private bool _blockedByAssociatedTip = false;
        private int _nestedFieldId = 0;
        private int _nestedFieldNodeLevel = 0;
        private int _nestedFieldNodeId = 0;
        /// <summary>
        /// Subclasses turn their current input into a value record. The base class itself calls
        /// only the parameterless overload.
        /// </summary>
        public abstract DynamicFieldValue GetDynamicFieldValue(string externalId);
        public abstract DynamicFieldValue GetDynamicFieldValue();

        public event PropertyChangedEventHandler PropertyChanged;

        protected DynamicFieldViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, bool hasToLoadFavouriteValue = true, bool isEditable = true)
        {
            DynamicFieldValue = dynamicFieldValue;

            Name = dynamicField.Name;
            IsRequired = dynamicField.IsRequired;
            Order = dynamicField.Order;
            DynamicFieldId = dynamicField.Id;
            ValidationExpression = dynamicField.ValidationExpression;
            // The backing field defaults to false, so this assignment makes every new field start
            // out valid until a subclass or caller marks it otherwise.
            IsValid = true;
            IsEditable = isEditable;
            HasToLoadFavouriteValue = hasToLoadFavouriteValue;
        }

        public int DynamicFieldId { get; set; }

        protected DynamicFieldValue DynamicFieldValue { get; private set; }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                // The ordinal comparison treats null and null as equal, so assigning null to an
                // already-null name raises no notification.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                // ExtendedName is computed from Name and has no setter, so bindings to it only
                // refresh if its change is announced here.
                OnPropertyChanged(nameof(ExtendedName));
                OnPropertyChanged(nameof(Name));
            }
        }

        public string ExtendedName
        {
            get
            {
                // For example, Name "Amount" with IsRequired true gives "Amount *". A null Name
                // gives " *", because string.Concat treats null as empty.
                return string.Concat(Name, IsRequired ? " *" : string.Empty);
            }
        }

        public bool IsEmptyAndRequired
        {
            get
            {
                return _isEmptyAndRequired;
            }

            set
            {
                if (_isEmptyAndRequired == value)
                {
                    return;
                }

                _isEmptyAndRequired = value;
                OnPropertyChanged(nameof(IsEmptyAndRequired));
            }
        }

        public bool IsRequired
        {
            get
            {
                return _isRequired;
            }

            set
            {
                if (_isRequired == value)
                {
                    return;
                }

                _isRequired = value;
                // ExtendedName appends the required marker, so it must be re-announced whenever
                // this flag changes.
                OnPropertyChanged(nameof(ExtendedName));
                OnPropertyChanged(nameof(IsRequired));
            }
        }

        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                if (_isValid == value)
                {
                    return;
                }

                _isValid = value;
                OnPropertyChanged(nameof(IsValid));
            }
        }

        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }

            set
            {
                if (_isEditable == value)
                {
                    return;
                }

                _isEditable = value;
                OnPropertyChanged(nameof(IsEditable));
            }
        }

        public int? Order
        {
            get { return _order; }
            set
            {
                // Nullable equality treats null compared with null as equal and a value compared
                // with null as different, so a change from 5 to null still raises a notification.
                if (value.Equals(Order))
                {
                    return;
                }

                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        public string ExternalId
        {
            get
            {
                return _externalId;
            }

            set
            {
                if (string.Equals(_externalId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _externalId = value;
                OnPropertyChanged(nameof(ExternalId));
            }
        }

        public string ValidationExpression
        {
            get
            {
                return _validationExpression;
            }

            set
            {
                if (string.Equals(_validationExpression, value, StringComparison.Ordinal))
                {
                    return;
                }

                _validationExpression = value;
                OnPropertyChanged(nameof(ValidationExpression));
            }
        }

        public bool HasToLoadFavouriteValue
        {
            get { return _hasToLoadFavouriteValue; }
            set
            {
                if (_hasToLoadFavouriteValue == value)
                {
                    return;
                }

                _hasToLoadFavouriteValue = value;
                OnPropertyChanged(nameof(HasToLoadFavouriteValue));
            }
        }

        /// <summary>
        /// Decides what a field shows when it loads. Stored "X" returns "X". A null, empty or blank
        /// stored value returns defaultValue when HasToLoadFavouriteValue is true, and ""
        /// otherwise. DynamicFieldValue is dereferenced without a check, so this requires a
        /// non-null value record.
        /// </summary>
        protected string GetInitialValue(string defaultValue)
        {
            if (string.IsNullOrWhiteSpace(DynamicFieldValue.Value))
            {
                if (!HasToLoadFavouriteValue)
                    return string.Empty;
                return defaultValue;
            }

            return DynamicFieldValue.Value;
        }

        public virtual bool HighlightEmptyAndRequired()
        {
            // A whitespace-only value counts as empty. Going through the setter notifies the UI,
            // so the highlight appears or clears; the result is also returned so callers can
            // aggregate checks across fields.
            IsEmptyAndRequired = IsRequired && string.IsNullOrWhiteSpace(GetDynamicFieldValue().Value);
            return IsEmptyAndRequired;
        }

        public virtual NestedFieldValue BuildNestedFieldValue()
        {
            // The base record carries only the field id, the current value and the node position.
            // AssignmentObjectId, CodeValue and Detail stay null unless an override fills them.
            return new NestedFieldValue()
            {
                CustomFieldId = DynamicFieldId
                ,
                AssignmentObjectId = null
                ,
                Value = GetDynamicFieldValue().Value
                ,
                CodeValue = null
                ,
                Detail = null
                ,
                NestedFieldNodeLevel = NestedFieldNodeLevel
                ,
                NestedFieldNodeId = NestedFieldNodeId
            };
        }

        public virtual bool IsValidNode()
        {
            // A node passes only when it has a non-blank value and IsValid is also true, so a
            // valid but empty field still fails.
            return !string.IsNullOrWhiteSpace(GetDynamicFieldValue().Value) && IsValid;
        }

        public bool ShowBoxView
        {
            get
            {
                return _showBoxView;
            }
            set
            {
                if (_showBoxView == value)
                {
                    return;
                }

                _showBoxView = value;
                OnPropertyChanged(nameof(ShowBoxView));
            }
        }

        public string NoSelectedValue
        {
            get
            {
                return _noSelectedValue;
            }

            set
            {
                if (string.Equals(_noSelectedValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _noSelectedValue = value;
                OnPropertyChanged(nameof(NoSelectedValue));
            }
        }

        public bool BlockedByAssociatedTip
        {
            get
            {
                return _blockedByAssociatedTip;
            }

            set
            {
                if (_blockedByAssociatedTip == value)
                {
                    return;
                }

                _blockedByAssociatedTip = value;
                OnPropertyChanged(nameof(BlockedByAssociatedTip));
            }
        }

        public int NestedFieldId
        {
            get
            {
                return _nestedFieldId;
            }

            set
            {
                if (_nestedFieldId == value)
                {
                    return;
                }

                _nestedFieldId = value;
                OnPropertyChanged(nameof(NestedFieldId));
            }
        }

        public int NestedFieldNodeLevel
        {
            get
            {
                return _nestedFieldNodeLevel;
            }

            set
            {
                if (_nestedFieldNodeLevel == value)
                {
                    return;
                }

                _nestedFieldNodeLevel = value;
                OnPropertyChanged(nameof(NestedFieldNodeLevel));
            }
        }

        public int NestedFieldNodeId
        {
            get
            {
                return _nestedFieldNodeId;
            }

            set
            {
                if (_nestedFieldNodeId == value)
                {
                    return;
                }

                _nestedFieldNodeId = value;
                OnPropertyChanged(nameof(NestedFieldNodeId));
            }
        }

        /// <summary>
        /// Empty hook; subclasses that open a modal on tap override it, and for other fields
        /// calling it does nothing.
        /// </summary>
        public virtual void ShowModalOnclick()
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
