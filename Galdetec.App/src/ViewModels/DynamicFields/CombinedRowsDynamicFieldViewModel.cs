/*
 * Lets a user edit a combined dynamic field as groups of rows, one row per template in
 * BaseCombinedViewModel.CombinedDFRows, each wrapping one field view model. Initialize must run
 * before OnAppearing. OnAppearing copies the parent's stored values into a private working list,
 * rebuilds rows from them and adds a blank group when none were built. Insert appends blank
 * groups, and the shared remove command drops a whole group from both the rows and the working
 * list by the same indexes. Save validates all rows, replaces the parent's values with ones
 * rebuilt from the rows' field view models and pops the page, or shows a notification when a
 * required field is empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class CombinedRowsDynamicFieldViewModel : GaldetecBaseViewModel, IParametizableViewModel<CombinedDynamicFieldParameters>
    {
        private readonly IDynamicFieldManager _dynamicFieldManager;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly IDynamicFieldViewModelFactory _factory;
        private string _title;
        private CombinedDynamicFieldViewModel _baseCombinedViewModel;
        /// <summary>
        /// Shared by every row built here; its parameter is the tapped row, which goes to
        /// RemoveRecords.
        /// </summary>
        private readonly ICommand _removeRecordCommand;
        /// <summary>
        /// Flat list of rows that RemoveRecords splits into groups of CombinedDFRows.Count
        /// consecutive rows. InsertIntialRecords and InsertNewRecords replace it with a new
        /// collection, while RemoveRecords edits it in place.
        /// </summary>
        private ObservableCollection<CombinedRecordValueViewModel> _combinedDFRecordRow;
        private List<CombinedRecordValue> _rowsValues;
        private bool _isLoading = true;
        private bool _isEditable;

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value))
                {
                    return;
                }

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        
        public CombinedDynamicFieldViewModel BaseCombinedViewModel
        {
            get => _baseCombinedViewModel;
            private set
            {
                if (Equals(_baseCombinedViewModel, value))
                {
                    return;
                }

                _baseCombinedViewModel = value;
                OnPropertyChanged(nameof(BaseCombinedViewModel));
            }
        }
        
        public ICommand InsertRecordsCommand { get; set; }

        public ICommand SaveRecordsCommand { get; set; }
        
        public ObservableCollection<CombinedRecordValueViewModel> CombinedDFRecordRow
        {
            get => _combinedDFRecordRow;
            set
            {
                if (Equals(CombinedDFRecordRow, value))
                {
                    return;
                }

                _combinedDFRecordRow = value;
                OnPropertyChanged(nameof(CombinedDFRecordRow));
            }
        }

        /// <summary>
        /// Working copy of the parent's stored values, created on the first OnAppearing so that
        /// additions and removals leave the parent's list untouched until a save. Each row made by
        /// ParseNewRecords appends a blank entry here, so RemoveRecords can remove by the same
        /// index as in the rows. SaveValues does not read it.
        /// </summary>
        private List<CombinedRecordValue> _combinedDFRowsValues
        {
            get => _rowsValues;
            set
            {
                if (Equals(_combinedDFRowsValues, value))
                {
                    return;
                }

                _rowsValues = value;
                OnPropertyChanged("_combinedDFRowsValues");
            }
        }
        
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                {
                    return;
                }
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsEditable
        {
            get => _isEditable;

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

        public CombinedRowsDynamicFieldViewModel(IProfileManager profileManager, 
            IDynamicFieldValueRepository dynamicFieldValueRepository, IDynamicFieldViewModelFactory dynamicFieldViewModelFactory, IDynamicFieldManager dynamicFieldManager) :
            base(profileManager)
        {
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _factory = dynamicFieldViewModelFactory;
            _dynamicFieldManager = dynamicFieldManager;
            
            // A new instance has no rows yet, so this creates the empty collection that the Any
            // checks in OnAppearing rely on.
            if (CombinedDFRecordRow == null)
            {
                CombinedDFRecordRow = new ObservableCollection<CombinedRecordValueViewModel>();
            }

            InsertRecordsCommand = new Command(InsertNewRecords);

            SaveRecordsCommand = new Command(async () => await SaveValues());
            
            _removeRecordCommand = new Command<object>(vm => RemoveRecords(vm));
        }

        /// <summary>
        /// Must run before OnAppearing, which dereferences BaseCombinedViewModel; IsEditable and
        /// Title are read from the parent only here.
        /// </summary>
        public void Initialize(CombinedDynamicFieldParameters parameters)
        {
            BaseCombinedViewModel = parameters.BaseCombinedViewModel;
            IsEditable = BaseCombinedViewModel.IsEditable;
            Title = BaseCombinedViewModel.Name;
        }
        
        public override void OnAppearing()
        {
            #region _combinedDFRowsValues

            // The copy is made only while the working list is null, so later appearances keep the
            // existing working list with any rows added or removed.
            if (_combinedDFRowsValues == null && BaseCombinedViewModel.CombinedDFRowsValues != null)
            {
                _combinedDFRowsValues = new List<CombinedRecordValue>(BaseCombinedViewModel.CombinedDFRowsValues);
            }
            else if (_combinedDFRowsValues == null)
            {
                _combinedDFRowsValues = new List<CombinedRecordValue>();
            }

            // Rebuilds rows only when none have been built yet. This avoids
            // duplicating rows when the page reappears.
            if (_combinedDFRowsValues.Any() && !CombinedDFRecordRow.Any())
            {
                InsertIntialRecords();
            }

            #endregion

            // Reached with no rows when there are no stored values or none matched a template's
            // DynamicFieldSourceId. One blank group is then added, so the page does not open empty
            // while templates exist.
            if (!CombinedDFRecordRow.Any())
            {
                InsertNewRecords();
            }
            IsLoading = false;
        }

        /// <summary>
        /// Builds one row per stored value whose DynamicFieldSourceId matches a template, taking
        /// name, type and requirement from the first matching template and the value from the
        /// stored entry. Stored values with no matching template get no row but stay in the working
        /// list. The remove button goes only on rows of the first template, and only when editable;
        /// the separator line goes only on rows of the last template.
        /// </summary>
        private void InsertIntialRecords()
        {
            var listOfCombinedRecords = new ObservableCollection<CombinedRecordValueViewModel>();
            foreach (var value in _combinedDFRowsValues)
            {
                var record = BaseCombinedViewModel.CombinedDFRows.FirstOrDefault(x => x.DynamicFieldSourceId == value.DynamicFieldSourceId);

                if (record != null)
                {
                    var row = new CombinedRecordValueViewModel()
                    {
                        Id = record.Id,
                        Name = record.Name,
                        Value = value.Value,
                        IsRequired = record.IsRequired,
                        RemoveRecordCommand = _removeRecordCommand,
                        HasRemoveButton = record == BaseCombinedViewModel.CombinedDFRows.First() && IsEditable,
                        HasSeparatorLine = record == BaseCombinedViewModel.CombinedDFRows.Last(),
                        DynamicFieldViewModel = BuildDynamicFieldViewModel(record, value),
                        Type = record.Type,
                        DynamicFieldSourceId = record.DynamicFieldSourceId
                    };

                    listOfCombinedRecords.Add(row);
                }
            }

            // Templates whose source id appears in no stored value are appended as blank rows. For
            // example, templates A, B and C with stored values for A and B yield rows A, B and a
            // blank C. Only the counts are compared first, so when they are equal nothing is
            // appended even if some ids are absent.
            if (BaseCombinedViewModel.CombinedDFRows.Count != _combinedDFRowsValues.Count)
            {
                var missingRows = BaseCombinedViewModel.CombinedDFRows.Where(i => !(_combinedDFRowsValues.Select(j => j.DynamicFieldSourceId).Contains(i.DynamicFieldSourceId)));
                var newRows = ParseNewRecords(missingRows);
                foreach (var record in newRows)
                {
                    listOfCombinedRecords.Add(record);
                }
            }
            // Assigning a new collection makes the property raise its change notification.
            CombinedDFRecordRow = new ObservableCollection<CombinedRecordValueViewModel>(listOfCombinedRecords);
        }
        
        /// <summary>
        /// Appends one blank group, one row per template, after the existing rows and replaces the
        /// collection; ParseNewRecords also appends the matching blank entries to the working list.
        /// </summary>
        private void InsertNewRecords()
        {
            var newRecords = CombinedDFRecordRow.Concat(ParseNewRecords(BaseCombinedViewModel.CombinedDFRows));
            CombinedDFRecordRow = new ObservableCollection<CombinedRecordValueViewModel>(newRecords);
        }

        /// <summary>
        /// Makes a blank row for each given template, with a field view model that has no stored
        /// value. Unlike in InsertIntialRecords, HasRemoveButton here does not depend on
        /// IsEditable. Each row adds an empty CombinedRecordValue to the working list, which must
        /// already exist.
        /// </summary>
        private IList<CombinedRecordValueViewModel> ParseNewRecords(IEnumerable<CombinedDynamicFieldRecordViewModel> Rows)
        {
            var _recordsRow = new List<CombinedRecordValueViewModel>();

            foreach (var record in Rows)
            {
                var row = new CombinedRecordValueViewModel()
                {
                    Id = record.Id,
                    Name = record.Name,
                    Value = null,
                    IsRequired = record.IsRequired,
                    RemoveRecordCommand = _removeRecordCommand,
                    HasRemoveButton = record == BaseCombinedViewModel.CombinedDFRows.First(),
                    HasSeparatorLine = record == BaseCombinedViewModel.CombinedDFRows.Last(),
                    DynamicFieldViewModel = BuildDynamicFieldViewModel(record),
                    Type = record.Type,
                    DynamicFieldSourceId = record.DynamicFieldSourceId
                };

                _recordsRow.Add(row);
                
                this._combinedDFRowsValues.Add(new CombinedRecordValue());
            }
            
            return _recordsRow;
        }

        private async Task SaveValues()
        {
            const int DYNAMIC_FIELD_VIEW_MODEL_POSITION = 0;
            // Becomes true once any row reports an empty required field and stays true. Later rows
            // are still validated, so their fields get highlighted, but no more values are
            // collected.
            var tryToSave = false;
            var combinedRowsValues = new List<CombinedRecordValue>();

            foreach (var combinedRow in CombinedDFRecordRow)
            {
                // ListDetail rows also check that a required detail is filled in, through the
                // first field view model when it is a list or a filterable list field.
                if (combinedRow.Type == DynamicFieldTypeEnum.ListDetail)
                {
                    foreach (var df in combinedRow.DynamicFieldViewModel)
                    {
                        tryToSave |= df.HighlightEmptyAndRequired();
                    }

                    if (combinedRow.DynamicFieldViewModel.ElementAtOrDefault(DYNAMIC_FIELD_VIEW_MODEL_POSITION) is ListDynamicFieldViewModel
                        listField)
                    {
                        tryToSave |= listField.HasEmptyRequiredDetail();
                    }
                    
                    if (combinedRow.DynamicFieldViewModel.ElementAtOrDefault(DYNAMIC_FIELD_VIEW_MODEL_POSITION) is FilterableListDynamicFieldViewModel
                        filterableListField)
                    {
                        tryToSave |= filterableListField.HasEmptyRequiredDetail();
                    }
                }
                else
                {
                    foreach (var df in combinedRow.DynamicFieldViewModel)
                    {
                        tryToSave |= df.HighlightEmptyAndRequired();
                    }
                }

                // A row contributes at most one value, built from its first field view model. A
                // row whose field could not be built has no field view model and is skipped.
                if (!tryToSave)
                {
                    var fieldViewModel = combinedRow.DynamicFieldViewModel.FirstOrDefault();
                    if (fieldViewModel != null)
                    {
                        var fieldNestedFieldValue = fieldViewModel.BuildNestedFieldValue();
                        // ItemId and AnalyticalAxisValueId both take AssignmentObjectId, or "-1"
                        // when it is null. GetValue later reads one of them back by type, so a
                        // ListDetail row saved without an assignment reloads with the value "-1".
                        combinedRowsValues.Add(new CombinedRecordValue()
                        {
                            DynamicFieldSourceType = combinedRow.Type,
                            DynamicFieldSourceId = combinedRow.DynamicFieldSourceId,
                            Value = fieldNestedFieldValue.Value,
                            ItemId = fieldNestedFieldValue.AssignmentObjectId?.ToString() ?? "-1",
                            Detail = fieldNestedFieldValue.Detail,
                            AnalyticalAxisValueId = fieldNestedFieldValue.AssignmentObjectId?.ToString() ?? "-1",
                            CodeValue = fieldNestedFieldValue.CodeValue
                        });
                    }
                }
            }
            if (!tryToSave)
            {
                // The parent's list is cleared and refilled rather than replaced, so every holder
                // of that list instance sees the saved values.
                BaseCombinedViewModel.CombinedDFRowsValues.Clear();
                BaseCombinedViewModel.CombinedDFRowsValues.AddRange(combinedRowsValues);
                BaseCombinedViewModel.GetNumberOfRecords();
                await Navigation.PopAsync();
            }
            else
            {
                combinedRowsValues.Clear();
                var message =
                    LiteralsHelper.GetLiteral("ManualExpensePage_RequiredRecordsInDynamicFieldsText");
                var accept = LiteralsHelper.GetLiteral("ManualExpensePage_RequiredRecordsInDynamicFieldsAccept");
                await ShowNotification(Title, message, accept);
            }
        }
        
        /// <summary>
        /// The tapped row is expected to start a group, since only rows of the first template show
        /// a remove button. Indexes are visited from the group's last row down to the tapped one,
        /// so each RemoveAt leaves the lower indexes still to visit in place. For example, with 3
        /// templates and a tap on row 3, indexes 5, 4 and 3 are removed. An unknown row gives index
        /// -1 and nothing is removed.
        /// </summary>
        private void RemoveRecords(object vm)
        {
            var rowIndex = CombinedDFRecordRow.IndexOf(vm as CombinedRecordValueViewModel);
            if (rowIndex >= 0)
            {
                for (var i = rowIndex + BaseCombinedViewModel.CombinedDFRows.Count - 1; i >= rowIndex; i--)
                {
                    // The bounds checks skip indexes past the end, as in a short last group. The
                    // working list is trimmed at the same indexes, which relies on it staying
                    // aligned with the rows.
                    if ( CombinedDFRecordRow.Any() && CombinedDFRecordRow.ElementAtOrDefault(i) != null)
                    {
                        CombinedDFRecordRow.RemoveAt(i);
                    }
                    
                    if ( _combinedDFRowsValues.Any() && _combinedDFRowsValues.ElementAtOrDefault(i) != null)
                    {
                        _combinedDFRowsValues.RemoveAt(i);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns a collection with at most one field view model, for the field found by the
        /// template's DynamicFieldSourceId under the active profile's IdMaster; when no field is
        /// found the collection stays empty. The found DynamicField takes the template's
        /// IsRequired. Without a stored value, the field starts from a blank value carrying only
        /// the field's own Id; otherwise GetDynamicFieldValue supplies the value.
        /// </summary>
        private ObservableCollection<DynamicFieldViewModel> BuildDynamicFieldViewModel(CombinedDynamicFieldRecordViewModel record, CombinedRecordValue value = null)
        {
            var fieldViewModels = new ObservableCollection<DynamicFieldViewModel>();

            var profile = _profileManager.GetActiveProfile();
            var dynamicField = _dynamicFieldManager.GetDynamicField(profile.IdMaster, record.DynamicFieldSourceId);
            if (dynamicField != null)
            {
                dynamicField.IsRequired = record.IsRequired;
                var dynamicFieldValue = value == null 
                    ? new DynamicFieldValue() {DynamicFieldId = dynamicField.Id} : GetDynamicFieldValue(value);
                // Editability and favourite loading come from the parent, not from this page's
                // IsEditable.
                var viewModel = this._factory.GetViewModel(dynamicField, dynamicFieldValue, BaseCombinedViewModel.HasToLoadFavouriteValue, BaseCombinedViewModel.IsEditable);
                
                // The record always comes from CombinedDFRows, so the list is non-empty here and
                // last is at least 0; only rows of the last template hide the box view.
                var last = BaseCombinedViewModel.CombinedDFRows.Count - 1;
                if(record == BaseCombinedViewModel.CombinedDFRows[last])
                {
                    viewModel.ShowBoxView = false;
                }
                else
                {
                    viewModel.ShowBoxView = true;
                }
                fieldViewModels.Insert(0,viewModel);
            }

            
            return fieldViewModels;
        }

        /// <summary>
        /// Takes the repository record for the whole combined field (filtered by ExternalId when
        /// one is set) only for its identity and sync metadata. Value and Detail come from the
        /// stored row value. When no record exists, a new value carries the row's value and detail.
        /// </summary>
        private DynamicFieldValue GetDynamicFieldValue(CombinedRecordValue value)
        {
            DynamicFieldValue dynamicFieldValue;

            // With no ExternalId, the first value for the combined field matches whatever its own
            // ExternalId is.
            if (BaseCombinedViewModel.ExternalId == null)
            {
                dynamicFieldValue = _dynamicFieldValueRepository.FirstOrDefault(dfv =>
                    dfv.DynamicFieldId == BaseCombinedViewModel.DynamicFieldId);
            }
            else
            {
                dynamicFieldValue = _dynamicFieldValueRepository.FirstOrDefault(dfv =>
                    dfv.DynamicFieldId == BaseCombinedViewModel.DynamicFieldId &&
                    dfv.ExternalId == BaseCombinedViewModel.ExternalId);
            }

            if (dynamicFieldValue == null)
            {
                dynamicFieldValue = new DynamicFieldValue()
                {
                    DynamicFieldId = BaseCombinedViewModel.DynamicFieldId,
                    ExternalId = BaseCombinedViewModel.ExternalId,
                    Value = GetValue(value),
                    Detail = value.Detail
                };
            }
            else
            {
                // The found record is not modified. A new value is returned whose DynamicFieldId
                // is the combined field's id, whereas the blank value in
                // BuildDynamicFieldViewModel uses the inner field's Id.
                var toReturn = new DynamicFieldValue
                {
                    Id = dynamicFieldValue.Id,
                    IdProfile = dynamicFieldValue.IdProfile,
                    SyncState = dynamicFieldValue.SyncState,
                    IdRepository = dynamicFieldValue.IdRepository,
                    UpdatedAt = dynamicFieldValue.UpdatedAt,
                    IsRemoved = dynamicFieldValue.IsRemoved,
                    Persist = dynamicFieldValue.Persist,
                    ExternalId = BaseCombinedViewModel.ExternalId,
                    Type = dynamicFieldValue.Type,
                    DynamicFieldId = BaseCombinedViewModel.DynamicFieldId,
                    Value = GetValue(value),
                    Detail = value.Detail
                };
                return toReturn;
            }
            
            return dynamicFieldValue;
        }
        
        /// <summary>
        /// Reads the raw value from the member that matches the row's source type: ListDetail uses
        /// ItemId, FactCard uses AnalyticalAxisValueId, the listed simple types use Value, and any
        /// other type gets an empty string.
        /// </summary>
        private string GetValue(CombinedRecordValue value)
        {
            switch (value.DynamicFieldSourceType)
            {
                case DynamicFieldTypeEnum.Check:
                case DynamicFieldTypeEnum.Counter:
                case DynamicFieldTypeEnum.Digit:
                case DynamicFieldTypeEnum.Text:
                case DynamicFieldTypeEnum.List:
                case DynamicFieldTypeEnum.Location:
                case DynamicFieldTypeEnum.Other:
                    return value.Value;
                case DynamicFieldTypeEnum.ListDetail:
                    return value.ItemId;
                case DynamicFieldTypeEnum.FactCard:
                    return value.AnalyticalAxisValueId;
                default:
                    return string.Empty;
            }
        }

    }
}
