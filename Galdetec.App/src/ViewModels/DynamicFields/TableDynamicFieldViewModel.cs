/*
 * Converts table-style dynamic fields between their stored JSON and view-model state, and back
 * again. Each field has a list of column definitions (records) that the record manager loads using
 * an id from the profile manager. The stored value is a JSON object whose numbered rows ("1", "2",
 * …) map each column name to an array of [value, "1" or "0"]. That object is flattened into a
 * row-major list of name/value pairs. TableDynamicFieldReadOnlyViewModel expands those pairs into
 * non-editable RecordValueViewModel cells for display. TableDynamicFieldViewModel keeps the flat
 * list and passes itself to TableRowsDynamicFieldViewModel, which edits Values and RecordsCount in
 * place; both classes rebuild the same JSON shape in GetDynamicFieldValue, with every column-count
 * run of consecutive values becoming one row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.Views;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.DynamicFields
{
    /// <summary>
    /// Displays a table field without editing: the constructor builds all rows once, and every cell
    /// has IsEditable and HasRemoveButton set to false.
    /// </summary>
    public class TableDynamicFieldReadOnlyViewModel : DynamicFieldViewModel
    {
        /// <summary>
        /// Flags written as the second element of each cell's JSON array: REQUIRED_FIELD when the
        /// column is required, OPTIONAL_FIELD otherwise.
        /// </summary>
        private const string REQUIRED_FIELD = "1";
        private const string OPTIONAL_FIELD = "0";
        private readonly IViewNavigation _navigation;
        private string _title;
        /// <summary>
        /// Flat cell values in row-major order as read from the stored JSON; stays null when the
        /// constructor finds no columns.
        /// </summary>
        private List<RecordValue> _recordValues;
        /// <summary>
        /// Column definitions; every row split below uses their count as the row width.
        /// </summary>
        private IEnumerable<DynamicFieldRecord> _records;
        /// <summary>
        /// One item per cell, so it holds every full row plus a null-filled last row when the value
        /// count is not a multiple of the column count.
        /// </summary>
        private ObservableCollection<RecordValueViewModel> _values;
        private int _recordsCount;

        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public List<RecordValue> RecordValues
        {
            get { return _recordValues; }
            set
            {
                if (Equals(RecordValues, value))
                {
                    return;
                }

                _recordValues = value;
                OnPropertyChanged(nameof(RecordValues));
            }
        }

        public IEnumerable<DynamicFieldRecord> Records
        {
            get { return _records; }
            set
            {
                if (Equals(Records, value))
                {
                    return;
                }

                _records = value;
                OnPropertyChanged(nameof(Records));
            }
        }

        public ObservableCollection<RecordValueViewModel> Values
        {
            get { return _values; }
            set
            {
                if (Equals(Values, value))
                {
                    return;
                }

                _values = value;
                OnPropertyChanged(nameof(Values));
            }
        }

        public int RecordsCount
        {
            get { return _recordsCount; }
            set
            {
                if (_recordsCount == value)
                {
                    return;
                }

                _recordsCount = value;
                OnPropertyChanged(nameof(RecordsCount));
            }
        }

        /// <summary>
        /// Columns are loaded for the active user id. Values and rows are built only when at least
        /// one column exists, so with no columns Values stays empty and RecordValues stays null.
        /// </summary>
        public TableDynamicFieldReadOnlyViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, IViewNavigation navigation, IDynamicFieldRecordManager dynamicFieldRecordManager, IProfileManager profileManager)
            : base(dynamicField, dynamicFieldValue, true, true)
        {
            _navigation = navigation;
            Values = new ObservableCollection<RecordValueViewModel>();
            var userId = profileManager.GetActiveUserId();
            Records = dynamicFieldRecordManager.GetRecords(userId, dynamicField.Id);
            if (Records != null && Records.Any())
            {
                RecordValues = DeserializeRecordValues(GetInitialValue(dynamicField.DefaultValue)).ToList();
                // Integer division: 3 values over 2 columns gives 1, so a trailing partial row is
                // not counted.
                RecordsCount = RecordValues.Count / Records.Count();
                InsertInitialRecords();
            }
        }

        /// <summary>
        /// Walks RecordValues one row (column count) at a time and adds one cell per column, giving
        /// a null value to any cell past the end of the list. With 2 columns and values v0, v1, v2
        /// it yields the rows (v0, v1) and (v2, null).
        /// </summary>
        private void InsertInitialRecords()
        {
            var records = Records.ToArray();
            for (int i = 0; i < RecordValues.Count; i += Records.Count())
            {
                for (var j = i; j - i < Records.Count(); j++)
                {
                    var value = j < RecordValues.Count ? RecordValues[j].Value : null;
                    var record = records[j - i];
                    var dynamicFieldRecord = new RecordValueViewModel
                    {
                        Id = record.Id,
                        Name = record.Name,
                        Value = value,
                        IsRequired = record.IsRequired,
                        IsEditable = false,
                        HasRemoveButton = false
                    };
                    Values.Add(dynamicFieldRecord);
                }
            }
        }

        /// <summary>
        /// RecordValues is serialized only when Values has items; otherwise the stored value is
        /// cleared to null, which also covers the case where RecordValues was never set. Nothing in
        /// this class changes RecordValues after construction.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;
            DynamicFieldValue.Value = Values.Any() ? SerializeRecordValues(RecordValues) : null;
            return DynamicFieldValue;
        }

        /// <summary>
        /// Same as the overload above, but ExternalId is left as it was.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = Values.Any() ? SerializeRecordValues(RecordValues) : null;
            return DynamicFieldValue;
        }

        /// <summary>
        /// Produces {"1":{"A":["x","1"],"B":["y","0"]},"2":{...}} for 2 columns. valueIndex counts
        /// all values, index is the column position within the current row, and after every
        /// column-count values a fresh row object starts under the next numeric key. The required
        /// flag comes from Values[index], which is the cell at that column position in the first
        /// displayed row.
        /// </summary>
        private string SerializeRecordValues(IEnumerable<RecordValue> recordValues)
        {
            var json = new JObject();
            var data = new JObject();
            var valueIndex = 0;
            var index = 0;
            var jsonId = 1;

            foreach (var recordValue in recordValues)
            {
                var isRequired = Values[index].IsRequired;
                var values = new JArray {recordValue.Value, isRequired ? REQUIRED_FIELD : OPTIONAL_FIELD};
                // Values are keyed by name, so if two values in one row share a name, only the
                // later one is kept.
                data[recordValue.Name] = values;
                json[jsonId.ToString()] = data;
                if (++valueIndex % Records.Count() == 0)
                {
                    data = new JObject();
                    index = 0;
                    jsonId++;
                }
                else
                {
                    index++;
                }
            }

            return json.ToString(Formatting.None);
        }

        /// <summary>
        /// Reverses the serializer: for each top-level row object, in document order, it takes
        /// every property name and the first element of its array and drops the required flag. This
        /// keeps the list row-major. Null or whitespace input gives an empty sequence, and each
        /// RecordValue's Id stays 0.
        /// </summary>
        private IEnumerable<RecordValue> DeserializeRecordValues(string recordValues)
        {
            if (!string.IsNullOrWhiteSpace(recordValues))
            {
                List<RecordValue> tableValues = new List<RecordValue>();
                var data = JObject.Parse(recordValues).Values();
                foreach (var values in data)
                {
                    foreach (var jProperty in values.Children<JProperty>())
                    {
                        tableValues.Add(new RecordValue
                        {
                            Name = jProperty.Name,
                            Value = Convert.ToString(jProperty.Value[0]),
                        });
                    }
                }
                return tableValues;
            }
            else
            {
                return Enumerable.Empty<RecordValue>();
            }
        }
    }

    /// <summary>
    /// Editable summary of a table field: shows the row count through RecordsText and opens the
    /// rows editor through SelectedCommand.
    /// </summary>
    public class TableDynamicFieldViewModel : DynamicFieldViewModel
    {
        private const string REQUIRED_FIELD = "1";
        private const string OPTIONAL_FIELD = "0";
        private readonly IViewNavigation _navigation;
        private int _recordsCount;
        /// <summary>
        /// Flat cell list in row-major order; when rows are saved, TableRowsDynamicFieldViewModel
        /// clears and refills this same list instance.
        /// </summary>
        private List<RecordValue> _values;
        /// <summary>
        /// Column definitions; the rows editor also uses them to build each row and to size row
        /// removals.
        /// </summary>
        private IList<DynamicFieldRecordViewModel> _records;
        private ICommand _selectedCommand;

        public int RecordsCount
        {
            get { return _recordsCount; }
            set
            {
                if (_recordsCount == value)
                {
                    return;
                }

                _recordsCount = value;
                // RecordsText is computed from RecordsCount, so it is notified here as well.
                OnPropertyChanged(nameof(RecordsText));
                OnPropertyChanged(nameof(RecordsCount));
            }
        }

        public string RecordsText => $"{LiteralsHelper.GetLiteral("ManualExpensePage_Records")}: {RecordsCount}";

        public List<RecordValue> Values
        {
            get { return _values; }
            set
            {
                if (Equals(Values, value))
                {
                    return;
                }

                _values = value;
                OnPropertyChanged(nameof(Values));
            }
        }

        public IList<DynamicFieldRecordViewModel> Records
        {
            get { return _records; }
            set
            {
                if (Equals(Records, value))
                {
                    return;
                }

                _records = value;
                OnPropertyChanged(nameof(Records));
            }
        }

        public ICommand SelectedCommand
        {
            get { return _selectedCommand; }
            set
            {
                if (Equals(_selectedCommand, value))
                {
                    return;
                }

                _selectedCommand = value;
                OnPropertyChanged(nameof(SelectedCommand));
            }
        }

        /// <summary>
        /// Columns are loaded for the active profile's IdMaster and also written onto
        /// dynamicField.Records. Any exception is swallowed: a failed parse leaves Values as the
        /// empty list assigned above, and with zero columns the division throws and RecordsCount
        /// stays 0.
        /// </summary>
        public TableDynamicFieldViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, IViewNavigation navigation, IDynamicFieldRecordManager dynamicFieldRecordManager, IProfileManager profileManager) : base(dynamicField, dynamicFieldValue, true, true)
        {
            _navigation = navigation;
            SelectedCommand = new Command(async param => { await Selected(); });
            Records = new List<DynamicFieldRecordViewModel>();
            Values = new List<RecordValue>();
            try
            {
                var profile = profileManager.GetActiveProfile();
                dynamicField.Records = dynamicFieldRecordManager.GetRecords(profile.IdMaster, dynamicField.Id);
                if (dynamicField.Records != null)
                {
                    foreach (var record in dynamicField.Records)
                    {
                        Records.Add(new DynamicFieldRecordViewModel
                        {
                            Id = record.Id,
                            Name = record.Name,
                            IsRequired = record.IsRequired
                        });
                    }
                }

                Values = DeserializeRecordValues(GetInitialValue(dynamicField.DefaultValue)).ToList();
                // Integer division; for example, 5 values over 2 columns gives 2.
                RecordsCount = Values.Count/Records.Count;
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Serializes only when at least one value exists; if serialization fails, the stored value
        /// becomes null.
        /// </summary>
        public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;
            DynamicFieldValue.Value = Values.Any() ? SerializeRecordValues(Values) : null;
            return DynamicFieldValue;
        }

        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = Values.Any() ? SerializeRecordValues(Values) : null;
            return DynamicFieldValue;
        }

        /// <summary>
        /// Opens the rows editor and passes this instance, so the editor reads Records and writes
        /// Values and RecordsCount directly. Does nothing when no navigation was supplied.
        /// </summary>
        private async Task Selected()
        {
            if (_navigation != null)
            {
                var parameters = new TableRowsDynamicFieldViewModel.Parameters
                {
                    Model = this
                };
                await _navigation.PushAsync<TableRowsDynamicFieldViewModel, TableRowsDynamicFieldViewModel.Parameters>(parameters);
            }
        }

        /// <summary>
        /// Groups values into rows the same way as the read-only serializer, but takes the required
        /// flag from the column definition Records[index]. Any exception, such as indexing an empty
        /// Records, makes it return null.
        /// </summary>
        private string SerializeRecordValues(IEnumerable<RecordValue> recordValues)
        {
            try
            {
                var json = new JObject();
                var data = new JObject();
                var valueIndex = 0;
                var index = 0;
                var jsonId = 1;

                foreach (var recordValue in recordValues)
                {
                    var isRequired = Records[index].IsRequired;
                    var values = new JArray {recordValue.Value, isRequired ? REQUIRED_FIELD : OPTIONAL_FIELD};
                    data[recordValue.Name] = values;
                    json[jsonId.ToString()] = data;
                    if (++valueIndex % Records.Count == 0)
                    {
                        data = new JObject();
                        index = 0;
                        jsonId++;
                    }
                    else
                    {
                        index++;
                    }
                }

                return json.ToString(Formatting.None);
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the stored JSON into the flat row-major list, exactly as the read-only class
        /// does.
        /// </summary>
        private IEnumerable<RecordValue> DeserializeRecordValues(string recordValues)
        {
            if (!string.IsNullOrWhiteSpace(recordValues))
            {
                List<RecordValue> tableValues = new List<RecordValue>();
                var data = JObject.Parse(recordValues).Values();
                foreach (var values in data)
                {
                    foreach (var jProperty in values.Children<JProperty>())
                    {
                        tableValues.Add(new RecordValue
                        {
                            Name = jProperty.Name,
                            Value = Convert.ToString(jProperty.Value[0]),
                        });
                    }
                }
                return tableValues;
            }
            else
            {
                return Enumerable.Empty<RecordValue>();
            }
        }
    }

    /// <summary>
    /// Column definition copied from a DynamicFieldRecord for use by this view model and the rows
    /// editor.
    /// </summary>
    public class DynamicFieldRecordViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsRequired { get; set; }
    }

    /// <summary>
    /// One cell's column name and text. Id is set only when the rows editor saves, and the JSON
    /// round trip does not carry it.
    /// </summary>
    public class RecordValue
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
