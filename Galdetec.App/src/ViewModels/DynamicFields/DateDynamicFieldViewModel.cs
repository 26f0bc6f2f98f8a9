/*
 * Holds a date field value. The default or stored text is parsed with the es-ES culture. Any date
 * not after 1 January 1900 counts as no date and clears HasDate, including the DateTime default
 * left by a failed parse. On export, the date part is written as es-ES short date text, or as null
 * when there is no date.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class DateDynamicFieldViewModel : DynamicFieldViewModel
    {
        private DateTime _value;
        private readonly string spanishCulture = "es-ES";

        public DateDynamicFieldViewModel(DynamicField dynamicField,
            DynamicFieldValue dynamicFieldValue,
            bool isEditable) : base(
            dynamicField: dynamicField,
            dynamicFieldValue: dynamicFieldValue,
            hasToLoadFavouriteValue: true, isEditable)
        {
            DateTime.TryParse(GetInitialValue(dynamicField.DefaultValue), new CultureInfo(spanishCulture),
                result: out _value, styles: DateTimeStyles.None);
            HasDate = _value > new DateTime(1900, 1, 1);
        }

        public DateTime Value
        {
            get => _value;
            set
            {
                if (this._value != value)
                {
                    this._value = value;
                    this.OnPropertyChanged(nameof(Value));
                    // HasDate follows every change of Value.
                    this.HasDate = _value > new DateTime(1900, 1, 1);
                }
            }
        }

        private bool hasDate;

        public bool HasDate
        {
            get => hasDate;
            set
            {
                if (hasDate == value)
                    return;

                hasDate = value;
                this.OnPropertyChanged(nameof(HasDate));
            }
        }


        /// <summary>
        /// Sets ExternalId on the shared value object and returns that same instance.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;

            return GetDynamicFieldValue();
        }

        public override DynamicFieldValue GetDynamicFieldValue()
        {
            // Only the date part is compared and written, so the time of day is dropped.
            if (Value.Date > new DateTime(1900, 1, 1))
            {
                this.DynamicFieldValue.Value = Value.Date.ToString("d", new CultureInfo(spanishCulture));
            }
            else
            {
                DynamicFieldValue.Value = null;
            }

            return DynamicFieldValue;
        }
    }
}
