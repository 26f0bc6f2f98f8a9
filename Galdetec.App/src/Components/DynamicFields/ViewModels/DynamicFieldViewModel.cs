/*
 * View model that wraps one DynamicField for display. Assigning DynamicField copies the text of
 * each of its items into ItemsPicker for a picker to bind to, and SelectedItemPicker holds the
 * chosen text.
 */
using Galdetec.App.Components.DynamicFields.Models;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.Components.DynamicFields.ViewModels
{
    public class DynamicFieldViewModel : BaseDynamicFieldViewModel
    {
        #region Properties

        private DynamicField _dynamicField;
        public DynamicField DynamicField
        {
            get => _dynamicField;
            set
            {
                if (Equals(_dynamicField, value))
                    return;
                // The assigned value must not be null, because the Items check below reads from
                // it.
                _dynamicField = value;

                // Any non-null Items is copied, including an empty one.
                if(_dynamicField.Items != null && _dynamicField.Items.Count() >= 0)
                {
                    // AddRange appends without clearing, so assigning a second DynamicField adds
                    // its values after those of the first. The list object stays the same, so no
                    // ItemsPicker notification is raised.
                    ItemsPicker.AddRange(_dynamicField.Items.Select(x => x.Value));
                }
                OnPropertyChanged();
            }
        }

        private List<string> _itemsPicker = new List<string>();
        public List<string> ItemsPicker
        {
            get => _itemsPicker;
            set
            {
                if (Equals(ItemsPicker, value))
                    return;
                _itemsPicker = value;
                OnPropertyChanged();
            }
        }

        private string _selectedItemPicker;
        public string SelectedItemPicker
        {
            get => _selectedItemPicker;
            set
            {
                if (string.Equals(_selectedItemPicker, value))
                    return;
                _selectedItemPicker = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
