/*
 * Bindable view model for one record of a combined dynamic field, holding its child field view
 * models, type, source and display flags, plus a command that removes the record.
 */
using Galdetec.App.ViewModels.DynamicFields;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using DTO = Galdetec.App.DTO;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    /// <summary>
    /// Preserve with AllMembers keeps the linker from stripping members that are reached only
    /// through bindings.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class CombinedRecordValueViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<DynamicFieldViewModel> DynamicFieldViewModel { get; set; }

        public DTO.DynamicFieldTypeEnum Type { get; set; }

        public int DynamicFieldSourceId { get; set; }

        public ICommand RemoveRecordCommand { get; set; }

        /// <summary>
        /// FullName simply mirrors Name and adds no text of its own.
        /// </summary>
        public string FullName => Name;

        public int Id { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public bool IsRequired { get; set; }

        /// <summary>
        /// A record starts out editable unless a caller sets this flag to false.
        /// </summary>
        public bool IsEditable { get; set; } = true;

        public bool HasRemoveButton { get; set; }

        public bool HasSeparatorLine { get; set; }
    }
}
