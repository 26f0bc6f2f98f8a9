/*
 * Represents a combined dynamic field: its rows are sub-fields loaded from the record manager for
 * the active profile, and its stored value is a JSON array of per-row values. The constructor
 * builds the rows, reads the initial JSON into CombinedDFRowsValues and counts records.
 * SelectedCommand opens the rows page and hands it this instance to edit. GetDynamicFieldValue
 * turns the value list back into JSON, grouping each run of row-count written values under one
 * ArrayElementNumber, and returns null when nothing is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.DTO;
using Galdetec.App.Exceptions;
using Galdetec.App.Helpers;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.ViewModels.DynamicFields;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

using Galdetec.App.Core;
using Galdetec.App.Core.Views;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Galdetec.App.ViewModels.DynamicFields
{
    /// <summary>
    /// View model for combined dynamic field
    /// </summary>
    public class CombinedDynamicFieldViewModel : DynamicFieldViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Written as the IsRequired text of each serialized value.
        /// </summary>
        private const string RequiredField = "1";
        private const string OptionalField = "0";

        private readonly IViewNavigation _navigation;
        private readonly IDynamicFieldRecordManager _dynamicFieldRecordManager;
        private readonly IProfileManager _profileManager;
        private int _recordsCount;
        private List<CombinedRecordValue> _combinedDFRowsValues;
        private IList<CombinedDynamicFieldRecordViewModel> _combinedDFRows;
        private ICommand _selectedCommand;

        /// <summary>
        /// Hides the base class's event. OnPropertyChanged reaches it through the relay set up in
        /// the constructor, while HighlightEmptyAndRequired and GetNumberOfRecords raise it
        /// directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public int RecordsCount
        {
            get => this._recordsCount;

            set
            {
                if (_recordsCount == value) return;

                this._recordsCount = value;
                
				// RecordsText is built from RecordsCount, so both names are raised.
				OnPropertyChanged(nameof(RecordsText));
                OnPropertyChanged(nameof(RecordsCount));
			}
        }

        /// <summary>
        /// For example, a count of 2 gives the literal followed by ": 2".
        /// </summary>
        public string RecordsText => $"{LiteralsHelper.GetLiteral("ManualExpensePage_Records")}: {RecordsCount}";
        

        public List<CombinedRecordValue> CombinedDFRowsValues
        {
            get => this._combinedDFRowsValues;

            set
            {
                if (Equals(CombinedDFRowsValues, value)) return;

                this._combinedDFRowsValues = value;

                OnPropertyChanged(nameof(CombinedDFRowsValues));
			}
        }

        public IList<CombinedDynamicFieldRecordViewModel> CombinedDFRows
        {
            get => this._combinedDFRows;

            set
            {
                if (Equals(CombinedDFRows, value)) return;

                this._combinedDFRows = value;

                OnPropertyChanged(nameof(CombinedDFRows));
            }
        }

        public ICommand SelectedCommand
        {
            get => this._selectedCommand;

            set
            {
                if (Equals(_selectedCommand, value)) return;

                this._selectedCommand = value;

                OnPropertyChanged(nameof(SelectedCommand));
			}
        }

        /// <summary>
        /// Taken from the initial field value; GetDynamicFieldValue(externalId) changes the stored
        /// value's ExternalId but not this property.
        /// </summary>
        public string ExternalId { get; }

        public CombinedDynamicFieldViewModel(DynamicField dynamicField, 
											 DynamicFieldValue dynamicFieldValue,
                                             IViewNavigation navigation,
											 IDynamicFieldRecordManager dynamicFieldRecordManager,
											 IProfileManager profileManager,
											 bool hasToLoadFavouriteValue,
											 bool isEditable)
		   : base(dynamicField, dynamicFieldValue, true, true)
		{
			// Bindings listen to this class's PropertyChanged, so the base class's notifications
			// are passed on to it.
			base.PropertyChanged += (sender, e) => PropertyChanged?.Invoke(this, e);
			_navigation = navigation;
			_dynamicFieldRecordManager = dynamicFieldRecordManager;
			_profileManager = profileManager;
			ExternalId = dynamicFieldValue.ExternalId;

			HasToLoadFavouriteValue = hasToLoadFavouriteValue;
			// The base constructor receives true for editability, so the caller's value is applied
			// here.
			IsEditable = isEditable;

			SelectedCommand = new Command<object>(async (param) => await Selected());
            CombinedDFRows = new List<CombinedDynamicFieldRecordViewModel>();

			var profile = _profileManager.GetActiveProfile();
			// Rows are ordered by Id, and this order decides how the serializer groups values into
			// records. The ordered records are also stored back on the passed-in field.
			dynamicField.Records = _dynamicFieldRecordManager.GetRecords(profile.IdMaster, dynamicField.Id)
															 .OrderBy(i => i.Id);

			if (dynamicField.Records != null)
			{
				foreach (var record in dynamicField.Records)
				{
					CombinedDFRows.Add(new CombinedDynamicFieldRecordViewModel()
					{
						Id = record.Id,
						Name = record.Name,
						IsRequired = record.IsRequired,
						DynamicFieldSourceId = record.DynamicFieldSourceId ?? -1,
						Type = record.Type
					});
				}
			}
			// An empty initial value gives an empty list; otherwise the text is read as a JSON
			// array of record values.
			CombinedDFRowsValues = DeserializeRecordValues(GetInitialValue(dynamicField.DefaultValue)).ToList();
			// Runs last because the count needs both the rows and the values.
			GetNumberOfRecords();
		}

		public override DynamicFieldValue GetDynamicFieldValue(string externalId)
        {
            DynamicFieldValue.ExternalId = externalId;

            // An empty list stores null rather than "[]".
            DynamicFieldValue.Value = CombinedDFRowsValues.Any() ?
                                      SerializeRecordValues(CombinedDFRowsValues) : null;

            return DynamicFieldValue;
        }

        public override DynamicFieldValue GetDynamicFieldValue()
        {
            DynamicFieldValue.Value = CombinedDFRowsValues.Any() ?
                                      SerializeRecordValues(CombinedDFRowsValues) : null;

            return DynamicFieldValue;
        }

        private async Task Selected()
        {              
            // Without a navigation service, the command does nothing.
            if (_navigation != null) 
            {
                var parameter = new CombinedDynamicFieldParameters()
                {
                    BaseCombinedViewModel = this
                };
                await _navigation.PushAsync<CombinedRowsDynamicFieldViewModel,CombinedDynamicFieldParameters>(parameter);
            }

        }
        
        /// <summary>
        /// Values whose source type is the enum's default are skipped. Each written value looks up
        /// its row by source id to get IsRequired, and a value with no matching row is written as
        /// "0".
        /// </summary>
        private string SerializeRecordValues(IList<CombinedRecordValue> recordValues)
        {
            var numberOfElements = 0;
            var arrayIdentifier = 1;
            var values = new StringBuilder("[");
            foreach (var item in recordValues)
            {
                if (item.DynamicFieldSourceType != default(DynamicFieldTypeEnum))
                {
                    var obj = new JObject();
                    
                    var source = CombinedDFRows.FirstOrDefault(x => x.DynamicFieldSourceId == item.DynamicFieldSourceId);
                    bool isRequired = (source != null) ? source.IsRequired : false;

					obj["DynamicFieldSourceType"] = (int)item.DynamicFieldSourceType;
                    obj["DynamicFieldSourceId"] = item.DynamicFieldSourceId;
                    obj["Value"] = item.Value;
                    obj["CodeValue"] = item.CodeValue;
                    obj["ItemId"] = item.ItemId;
                    obj["Detail"] = item.Detail;
                    obj["AnalyticalAxisValueId"] = item.AnalyticalAxisValueId;
                    obj["IsRequired"] = isRequired ? RequiredField : OptionalField;
                    // ArrayElementNumber goes up after every row-count written values; for
                    // example, 3 rows and 7 written values give 1,1,1,2,2,2,3.
                    obj["ArrayElementNumber"] = arrayIdentifier;
                    
                    numberOfElements++;

                    // The comma goes before every written value but the first, so skipped values
                    // leave no trailing comma.
                    if (numberOfElements != 1)
                    {
                        values.Append($",{obj}");
                    }
                    else
                    {
                        values.Append($"{obj}");
                    }

                    // With no rows every value stays in the first record.
                    if (CombinedDFRows.Count > 0 && (numberOfElements % CombinedDFRows.Count) == 0)
                    {
                        arrayIdentifier++;
                    }
                }
            }
            values.Append("]");
			// Becomes null when every value was skipped.
			return values.ToString() == "[]" ? null : values.ToString();
		}
        
        private IEnumerable<CombinedRecordValue> DeserializeRecordValues(string recordValues)
        {
			if(!string.IsNullOrEmpty(recordValues))
			{
				return JsonConvert.DeserializeObject<List<CombinedRecordValue>>(recordValues);
			}
            return Enumerable.Empty<CombinedRecordValue>();
        }

		public override bool HighlightEmptyAndRequired()
		{
			// Calling GetDynamicFieldValue here also writes the serialized JSON into the stored
			// field value.
			IsEmptyAndRequired = IsRequired && string.IsNullOrWhiteSpace(GetDynamicFieldValue().Value);
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEmptyAndRequired)));
			return IsEmptyAndRequired;
		}

		/// <summary>
		/// Number of records, from rows per record and stored values, a started record counting as
		/// one. Examples: 3 rows, 6 values gives 2; 3 rows, 3 values gives 1; 3 rows, 1 value
		/// gives 1; 3 rows, 7 values gives 3.
		/// </summary>
		public void GetNumberOfRecords()
		{
			var recordsNumber = 0;
			if (CombinedDFRows.Any() && CombinedDFRowsValues.Any()) 
			{
				if (CombinedDFRows.Count == CombinedDFRowsValues.Count)
				{
					// Equal counts always give 1.
					recordsNumber = CombinedDFRows.Count/CombinedDFRowsValues.Count;
				}
				else if (CombinedDFRows.Count > CombinedDFRowsValues.Count)
				{
					recordsNumber = 1;
				}
				else if (CombinedDFRowsValues.Count > CombinedDFRows.Count)
				{
					recordsNumber = CombinedDFRowsValues.Count / CombinedDFRows.Count;
					if (CombinedDFRowsValues.Count % CombinedDFRows.Count != 0)
					{
						recordsNumber++;
					}
				}
			}
			else
			{
				recordsNumber = 0;
			}
			RecordsCount = recordsNumber;
			// Raised again because the RecordsCount setter stays silent when the count has not
			// changed.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RecordsCount)));
		}
	}
}
