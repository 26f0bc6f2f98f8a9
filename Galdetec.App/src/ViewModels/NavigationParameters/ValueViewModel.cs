/*
 * Bindable single value with its code, a remove command and two flags; each new instance starts
 * editable and shows a remove button.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    public class ValueViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand RemoveCommand { get; set; }
        public string Value { get; set; }
        public string CodeValue { get; set; }
        public bool IsEditable { get; set; } = true;
        public bool HasRemoveButton { get; set; } = true;
    }
}
