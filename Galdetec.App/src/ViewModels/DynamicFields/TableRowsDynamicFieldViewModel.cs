/*
 * Edits the rows of a table field on its own page. After Initialize receives the owning
 * TableDynamicFieldViewModel, OnAppearing rebuilds a flat list of cells (one per column per row)
 * from the model's Values, or adds a single blank row when there are none. The insert command
 * appends a blank row, and the shared remove command deletes a whole row starting from its first
 * cell. The save command copies every cell back into the model's Values list in place and pops the
 * page, but only if no required cell is blank. RecordValueViewModel is the cell type shared with
 * the read-only table and raises PropertyChanged when any of its properties changes.
 */
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using System;
using System.ComponentModel;
using System.Linq;
using Galdetec.App.Core.ViewModels;
using Xamarin.Forms;
using ICommand = System.Windows.Input.ICommand;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class TableRowsDynamicFieldViewModel : GaldetecBaseViewModel,
        IParametizableViewModel<TableRowsDynamicFieldViewModel.Parameters>
    {
        private string _title;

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
                OnPropertyChanged("Title");
            }
        }

        private TableDynamicFieldViewModel _model;
        public TableDynamicFieldViewModel Model
        {
            get { return _model; }
            private set
            {
                if (Equals(_model, value))
                {
                    return;
                }

                _model = value;
                OnPropertyChanged("Model");
            }
        }

        public ICommand InsertRecordsCommand { get; set; }
        public ICommand SaveRecordsCommand { get; set; }
        private System.Windows.Input.ICommand _removeRecordCommand;

        private System.Collections.ObjectModel.ObservableCollection<RecordValueViewModel> _records;

        public class Parameters
        {
            public TableDynamicFieldViewModel Model { get; set; }
        }

        public System.Collections.ObjectModel.ObservableCollection<RecordValueViewModel> Records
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

        public TableRowsDynamicFieldViewModel(IProfileManager profileManager) : base(profileManager)
        {
            Records = new System.Collections.ObjectModel.ObservableCollection<RecordValueViewModel>();
            InsertRecordsCommand = new Command(() => { InsertNewRecords(); });
            SaveRecordsCommand = new Command(async () => { await SaveRecords();  });
            _removeRecordCommand = new Command(vm => RemoveRecord(vm));
        }

        /// <summary>
        /// Must run before OnAppearing, because every other method reads Model.
        /// </summary>
        public void Initialize(Parameters parameters)
        {
            Model = parameters.Model;
            Title = Model.Name;
        }

        /// <summary>
        /// Clearing first throws away unsaved edits each time the page appears, so the list always
        /// restarts from the model's saved values.
        /// </summary>
        public override void OnAppearing()
        {
            Records.Clear();
            InsertInitialRecords();
            if (!Records.Any())
            {
                InsertNewRecords();
            }
        }

        /// <summary>
        /// Appends one blank row with a cell per column in Model.Records order; only the first
        /// column's cell shows a remove button, and all cells share one remove command.
        /// </summary>
        private void InsertNewRecords()
        {
            foreach (var field in Model.Records)
            {
                RecordValueViewModel item = new RecordValueViewModel
                {
                    Id = field.Id,
                    Name = field.Name,
                    Value = null,
                    IsRequired = field.IsRequired,
                    RemoveRecordCommand = _removeRecordCommand,
                    HasRemoveButton = field == Model.Records.First()
                };
                Records.Add(item);
            }
        }

        /// <summary>
        /// Reads Model.Values row by row. i advances after each column except the last, and the for
        /// loop's own increment steps past the last, so each outer pass fills one row. With 2
        /// columns and 3 values the rows become (v0, v1) and (v2, null), because a cell whose index
        /// is past the end gets null.
        /// </summary>
        private void InsertInitialRecords()
        {
            for (int i = 0; i < Model.Values.Count; i++)
            {
                foreach (var field in Model.Records)
                {
                    var value = i < Model.Values.Count ? Model.Values[i].Value : null;
                    RecordValueViewModel item = new RecordValueViewModel
                    {
                        Id = field.Id,
                        Name = field.Name,
                        Value = value,
                        IsRequired = field.IsRequired,
                        RemoveRecordCommand = _removeRecordCommand,
                        HasRemoveButton = field == Model.Records.First()
                    };
                    Records.Add(item);
                    if (Model.Records.Last() != field)
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// The rows are valid when no required cell is null, empty or whitespace. Saving clears and
        /// refills the model's existing list, so the model's Values setter and its notification are
        /// not raised; the RecordsCount assignment that follows is what updates the summary text.
        /// </summary>
        private async System.Threading.Tasks.Task SaveRecords()
        {
            var valid = Records != null && !Records.Any(r => r.IsRequired && string.IsNullOrWhiteSpace(r.Value));
            if (valid)
            {
                Model.Values.Clear();
                foreach (var record in Records)
                {
                    Model.Values.Add(new RecordValue
                    {
                        Id = record.Id,
                        Name = record.Name,
                        Value = record.Value
                    });
                }

                // Integer division; for example, 6 cells over 3 columns gives 2 rows.
                Model.RecordsCount = Model.Values.Count / Model.Records.Count;
                await Navigation.PopAsync();
            }
            else
            {
                // When validation fails, the page stays open and shows a notification built from
                // two literals, titled with the field name.
                var pestana = LiteralsHelper.GetLiteral("ManualExpensePage_RequiredRecordsInDynamicFieldsText");
                var aceptar = LiteralsHelper.GetLiteral("ManualExpensePage_RequiredRecordsInDynamicFieldsAccept");
                await ShowNotification(Title, pestana, aceptar);
            }
        }

        /// <summary>
        /// Receives the tapped cell, which is the first cell of its row because only those cells
        /// show a remove button. It removes column-count cells from that position backwards, so the
        /// indexes still to be removed do not shift: with 2 columns and the cell at index 2, it
        /// removes index 3 and then index 2. A cell not found in the list gives -1, and nothing is
        /// removed.
        /// </summary>
        private void RemoveRecord(object vm)
        {
            var position = Records.IndexOf(vm as RecordValueViewModel);
            if (position >= 0)
            {
                for (int i = position + Model.Records.Count - 1; i >= position; i--)
                {
                    Records.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Bindable cell of a table row: column id and name, the text value, and flags for required,
    /// editable and remove-button display.
    /// </summary>
    public class RecordValueViewModel : INotifyPropertyChanged
    {
        private ICommand _removeRecordCommand;
        private int _id;
        private string _name;
        private string _value;
        private bool _isRequired;
        /// <summary>
        /// Cells are editable by default; the read-only table turns this off.
        /// </summary>
        private bool _isEditable = true;
        private bool _hasRemoveButton;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The rows editor gives every cell it creates the same command instance.
        /// </summary>
        public ICommand RemoveRecordCommand
        {
            get { return _removeRecordCommand; }
            set
            {
                if (Equals(_removeRecordCommand, value))
                {
                    return;
                }

                _removeRecordCommand = value;
                OnPropertyChanged(nameof(RemoveRecordCommand));
            }
        }

        /// <summary>
        /// Mirrors Name, which is why the Name setter also raises a change for FullName.
        /// </summary>
        public string FullName => Name;

        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(nameof(FullName));
                OnPropertyChanged(nameof(Name));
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

        public bool IsRequired
        {
            get { return _isRequired; }
            set
            {
                if (_isRequired == value)
                {
                    return;
                }

                _isRequired = value;
                OnPropertyChanged(nameof(IsRequired));
            }
        }

        public bool IsEditable
        {
            get { return _isEditable; }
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

        public bool HasRemoveButton
        {
            get { return _hasRemoveButton; }
            set
            {
                if (_hasRemoveButton == value)
                {
                    return;
                }

                _hasRemoveButton = value;
                OnPropertyChanged(nameof(HasRemoveButton));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
