/*
 * View model for a web-service list field that holds a list of values and a parallel list of
 * codes, both stored as JSON string arrays. The constructor parses them from the field's initial
 * value and its stored code value. It also sets RecordsCount, which drives the records label.
 * SelectedCommand opens a list autocomplete page and passes this object, the field id and the
 * field name as title. GetDynamicFieldValue serializes both lists back, using null for an empty
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.Views;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.ViewModels.NavigationParameters;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class WebServiceListDynamicFieldViewModel : DynamicFieldViewModel
    {

        private readonly IViewNavigation _navigation;
        private readonly int _dynamicFieldId;

        private int _recordsCount;
        private string _value;
        private List<string> _values;

        private List<string> _codes;
        private ICommand _selectedCommand;

        /// <summary>
        /// Setting the count also raises RecordsText, which is computed from it.
        /// </summary>
        public int RecordsCount
        {
            get => _recordsCount;
            set
            {
                if (_recordsCount == value) return;
                _recordsCount = value;
                OnPropertyChanged(nameof(RecordsText));
                OnPropertyChanged(nameof(RecordsCount));
            }
        }

        /// <summary>
        /// For example, with three values this shows the localized records label followed by ": 3".
        /// </summary>
        public string RecordsText => $"{LiteralsHelper.GetLiteral("ManualExpensePage_Records")}: {RecordsCount}";

        public string Value
        {
            get => _value;
            set
            {
                if (string.Equals(_value, value, System.StringComparison.Ordinal)) return;
                _value = value;
                // SelectedValue mirrors Value, so it is notified along with it.
                OnPropertyChanged(nameof(SelectedValue));
                OnPropertyChanged(nameof(Value));
            }
        }
        public string SelectedValue => Value;

        public List<string> Values
        {
            get => _values;
            set
            {
                if (Equals(_values, value)) return;
                _values = value;
                OnPropertyChanged(nameof(Values));
            }
        }

        public List<string> Codes
        {
            get => _codes;
            set
            {
                if (Equals(Codes, value)) return;
                _codes = value;
                OnPropertyChanged(nameof(Codes));
            }
        }

        public ICommand SelectedCommand
        {
            get => _selectedCommand;
            set
            {
                if (Equals(_selectedCommand, value)) return;
                _selectedCommand = value;
                OnPropertyChanged(nameof(SelectedCommand));
            }
        }

        public WebServiceListDynamicFieldViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, IViewNavigation navigation)
            : base(dynamicField, dynamicFieldValue, true)
        {
            _navigation = navigation;
            _dynamicFieldId = dynamicField.Id;

            // The command parameter is ignored.
            SelectedCommand = new Command(async (param) => await Selected());
            // A blank initial value yields an empty list. For example, ["a","b"] gives two values.
            Values = DeserializeValues(GetInitialValue(dynamicField.DefaultValue)).ToList();
            Codes = DeserializeCodes(dynamicFieldValue.CodeValue).ToList();

            // RecordsCount is set only here, from the parsed values. Later changes to Values do
            // not update it within this class.
            RecordsCount = Values.Count;
        }

        /// <summary>
        /// Empty lists are stored as null rather than as "[]". This overload also sets the external
        /// id.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;
            DynamicFieldValue.Value = Values.Any() ? SerializeValues(Values) : null;
            DynamicFieldValue.CodeValue = Codes.Any() ? SerializeValues(Codes) : null;
            return DynamicFieldValue;
        }

        /// <summary>
        /// Same as the overload above, without touching ExternalId.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = Values.Any() ? SerializeValues(Values) : null;
            DynamicFieldValue.CodeValue = Codes.Any() ? SerializeValues(Codes) : null;
            return DynamicFieldValue;
        }

        /// <summary>
        /// Does nothing when no navigation was supplied. Unlike the single-value web-service field,
        /// there is no editability check here.
        /// </summary>
        private async Task Selected()
        {
            if (_navigation != null)
            {
                var parameters = new AutoCompleteListParameters { Model = this, DynamicFieldId = _dynamicFieldId, Title = Name };
                await _navigation.PushAsync<AutoCompleteListViewModel, AutoCompleteListParameters>(parameters);
            }
        }

        private string SerializeValues(IEnumerable<string> values)
        {
            return JsonConvert.SerializeObject(values);
        }

        /// <summary>
        /// Copies the parsed list into a new list. Blank input gives an empty sequence.
        /// </summary>
        private IEnumerable<string> DeserializeValues(string recordValues)
        {
            if(!string.IsNullOrWhiteSpace(recordValues))
            {
                var result = JsonConvert.DeserializeObject<List<string>>(recordValues);
                var listValues = new List<string>();
                foreach (var item in result)
                {
                     listValues.Add(item);
                }
                return listValues;
            }
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Blank input gives an empty sequence; otherwise the deserialized list is returned
        /// directly.
        /// </summary>
        private IEnumerable<string> DeserializeCodes(string records)
        {
            if(!string.IsNullOrWhiteSpace(records))
            {
                var codes = JsonConvert.DeserializeObject<List<string>>(records);
                return codes;
            }
            
            return Enumerable.Empty<string>();
        }
    }
}
