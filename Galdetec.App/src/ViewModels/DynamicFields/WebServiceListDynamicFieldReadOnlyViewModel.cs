/*
 * Read-only view model for a web-service list field whose value is a JSON array of strings. The
 * constructor parses the initial value into Records and the stored code value into Codes. It then
 * turns each record into a non-editable ValueViewModel row in Values for display.
 * GetDynamicFieldValue writes both lists back as JSON arrays, or null when a list is empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Galdetec.App.Core.Views;
using Galdetec.App.DTO;
using Galdetec.App.ViewModels.NavigationParameters;
using Newtonsoft.Json;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class WebServiceListDynamicFieldReadOnlyViewModel : DynamicFieldViewModel
    {
        private string _title;
        private ObservableCollection<ValueViewModel> _values;
        private IEnumerable<string> _codes;
        private IEnumerable<string> _records;

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, System.StringComparison.Ordinal)) return;
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public ObservableCollection<ValueViewModel> Values
        {
            get => _values;
            set
            {
                if (Equals(Values, value)) return;
                _values = value;
                OnPropertyChanged(nameof(Values));
            }
        }

        public IEnumerable<string> Codes
        {
            get => _codes;
            set
            {
                if (Equals(Codes, value)) return;
                _codes = value;
                OnPropertyChanged(nameof(Codes));
            }
        }

        public IEnumerable<string> Records
        {
            get => _records;
            set
            {
                if (Equals(Records, value)) return;
                _records = value;
                OnPropertyChanged(nameof(Records));
            }
        }

        public WebServiceListDynamicFieldReadOnlyViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue)
            : base(dynamicField, dynamicFieldValue, true)
        {
            // Values must exist before InsertInitialValues adds rows to it.
            Values = new ObservableCollection<ValueViewModel>();
            
            // A blank initial value yields no records. For example, ["a","b"] becomes two records
            // and later two display rows.
            Records = DeserializeValues(GetInitialValue(dynamicField.DefaultValue)).ToList();
            // Codes comes from the stored field value, not from the default, and is kept as a
            // separate list that is not matched to the records here.
            Codes = DeserializeCodes(dynamicFieldValue.CodeValue).ToList();
            
            InsertInitialValues();
        }
        /// <summary>
        /// Adds one row per record, in order. Each row has no remove button and cannot be edited.
        /// </summary>
        private void InsertInitialValues()
        {
            foreach (var record in Records)
            {
                var value = new ValueViewModel
                {
                    HasRemoveButton = false,
                    IsEditable = false,
                    Value = record
                };
                Values.Add(value);
            }
        }
        /// <summary>
        /// Sets the external id, then serializes both lists. An empty list is stored as null rather
        /// than as "[]".
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;
            DynamicFieldValue.Value = Values.Any() ? SerializeValues(Values.Select(x => x.Value)) : null;
            DynamicFieldValue.CodeValue = Codes.Any() ? SerializeValues(Codes) : null;
            return DynamicFieldValue;
        }

        /// <summary>
        /// Same as the overload above, but ExternalId is left untouched.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = Values.Any() ? SerializeValues(Values.Select(x => x.Value)) : null;
            DynamicFieldValue.CodeValue = Codes.Any() ? SerializeValues(Codes) : null;
            return DynamicFieldValue;
        }
        
        private string SerializeValues(IEnumerable<string> values)
        {
            return JsonConvert.SerializeObject(values);
        }

        /// <summary>
        /// Copies the parsed list into a new list before returning it. Blank input returns an empty
        /// sequence.
        /// </summary>
        private IEnumerable<string> DeserializeValues(string recordValues)
        {
            if (!string.IsNullOrWhiteSpace(recordValues))
            {
                var result = JsonConvert.DeserializeObject<List<string>>(recordValues);
                var listRecords = new List<string>();
                foreach (var item in result)
                {
                    listRecords.Add(item);
                }
                return listRecords;
            }
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Blank input returns an empty sequence; otherwise the deserialized list is returned as it
        /// is.
        /// </summary>
        private IEnumerable<string> DeserializeCodes(string records)
        {
            if (!string.IsNullOrWhiteSpace(records))
            {
                var codes = JsonConvert.DeserializeObject<List<string>>(records);
                return codes;
            }

            return Enumerable.Empty<string>();
        }
    }
}
