/*
 * Holds a selectable list entry: id, display name, code value, and selected and disabled flags.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Galdetec.App.Components
{
    public class FilterableItem : INotifyPropertyChanged
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string CodeValue { get; set; }
        public bool IsSelected { get; set; }
        public bool IsDisabled { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
