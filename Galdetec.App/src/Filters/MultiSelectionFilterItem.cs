/*
 * A bindable item in a multi-select filter list that holds an id, a display name and a checked
 * flag. Each setter raises PropertyChanged with that property's name only when the new value
 * differs from the stored one. Re-assigning the same value therefore leaves bound views untouched.
 */
using System;
using System.ComponentModel;

namespace Galdetec.App.Filters
{
    public class MultiselectionFilterItem : IMultiSelectionFilter, INotifyPropertyChanged
    {
        private int _itemId;
        private bool _isChecked;
        private string _itemName;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ItemId
        {
            get { return _itemId; }
            set
            {
                // Equal values return early, so re-setting the same id or flag raises no event.
                if (_itemId == value)
                    return;
                _itemId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ItemId)));
            }
        }
        
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                    return;
                _isChecked = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsChecked)));
            }
        }
        
        public string ItemName
        {
            get { return _itemName; }
            set
            {
                // With ordinal comparison, a change in case alone, such as "abc" to "ABC", still
                // counts as a change and notifies. Two nulls compare equal and are skipped.
                if (string.Equals(_itemName, value, StringComparison.Ordinal))
                    return;
                _itemName = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ItemName)));
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
