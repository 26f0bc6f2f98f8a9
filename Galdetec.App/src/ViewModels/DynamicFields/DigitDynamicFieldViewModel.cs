/*
 * Keeps a numeric field as text in ValueStr and derives Value by parsing that text with the active
 * profile's culture, so text that does not parse reads as null. The default value is read once, in
 * the constructor. A field blocked by an associated tip is not editable, and a tap on it sends a
 * "TipFieldTapped" message. On export the number is written with a comma as the decimal separator,
 * or as null when there is no parsable value.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;
using Galdetec.App.Services;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class DigitDynamicFieldViewModel : DynamicFieldViewModel
    {
        protected readonly IProfileManager _profileManager;
        private string _valueStr;
        private ICommand _showModalOnclickCommand;

        public double? Value
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ValueStr))
                    return null;

                // Parsed with the profile's culture; text that does not fit that format yields
                // null.
                if (double.TryParse(ValueStr, NumberStyles.Float | NumberStyles.AllowThousands,
                        _profileManager.GetCultureInfo(), out var parsed))
                    return parsed;
                return null;
            }
            set
            {
                // The comparison reads Value, which is null while ValueStr does not parse.
                if (Value == value)
                    return;
                ValueStr = Convert.ToString(value, _profileManager.GetCultureInfo());
                OnPropertyChanged(nameof(Value));
            }
        }

        public string ValueStr
        {
            get => _valueStr;
            set
            {
                if (string.Equals(_valueStr, value))
                {
                    return;
                }

                _valueStr = value;
                // Also raises Value, since Value is computed from ValueStr.
                OnPropertyChanged(nameof(Value));
                OnPropertyChanged(nameof(ValueStr));
            }
        }

        public ICommand ShowModalOnclickCommand
        {
            get => _showModalOnclickCommand;
            set
            {
                if (Equals(_showModalOnclickCommand, value))
                {
                    return;
                }

                _showModalOnclickCommand = value;
                OnPropertyChanged(nameof(ShowModalOnclickCommand));
            }
        }

        public DigitDynamicFieldViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue,
            bool isEditable, bool blockedByAssociatedTip, IProfileManager profileManager)
            : base(dynamicField: dynamicField, dynamicFieldValue: dynamicFieldValue, hasToLoadFavouriteValue: false, isEditable)
        {
            BlockedByAssociatedTip = blockedByAssociatedTip;
            // A blocked field is not editable whatever isEditable says; this replaces the value
            // given to the base constructor.
            IsEditable = isEditable && !blockedByAssociatedTip;
            _profileManager = profileManager;
            ShowModalOnclickCommand = new Command(ShowModalOnclick);
            var defaultString = GetInitialValue(dynamicField.DefaultValue);

            if (string.IsNullOrWhiteSpace(defaultString))
            {
                Value = null;
            }
            else
            {
                // Commas in the default become the current culture's decimal separator and are
                // parsed with that culture, so "3,5" under a culture using "." becomes "3.5",
                // which is 3.5. A default that still fails to parse sets Value to 0, not null, and
                // the Value setter then stores it as text in the profile's culture.
                var numberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                defaultString = defaultString.Replace(",", numberDecimalSeparator);
                double.TryParse(defaultString, out var valuedouble);
                Value = valuedouble;
            }
        }

        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;

            // Convert.ToString uses the current culture and any "." is then replaced, so 3.5 is
            // stored as "3,5" under a culture using "." and stays "3,5" under one using ",".
            if (Value != null)
                DynamicFieldValue.Value = Convert.ToString(Value).Replace('.', ',');
            else
                DynamicFieldValue.Value = null;
            return DynamicFieldValue;
        }

        public override DynamicFieldValue GetDynamicFieldValue()
        {
            if (Value != null)
                DynamicFieldValue.Value = Convert.ToString(Value).Replace('.', ',');
            else
                DynamicFieldValue.Value = null;
            return DynamicFieldValue;
        }

        /// <summary>
        /// Does nothing unless the field is blocked. When it is, the boxed BlockedByAssociatedTip
        /// flag is sent as the sender of the "TipFieldTapped" message.
        /// </summary>
        public override void ShowModalOnclick()
        {
            if (BlockedByAssociatedTip)
            {
                MessagingCenter.Send<object>(BlockedByAssociatedTip, "TipFieldTapped");
            }
        }
    }
}
