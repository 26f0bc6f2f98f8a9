/*
 * Bindable holder for a list of DynamicField models and a single string Item; each raises
 * PropertyChanged only when it is given a different value.
 */
using Galdetec.App.Components.DynamicFields.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Galdetec.App.Components.DynamicFields.ViewModels
{
    public class DynamicFieldListVieModel : INotifyPropertyChanged
    {
        #region Properties

        public List<DynamicField> DynamicFields
        {
            get => _dynamicFields;
            set
            {
                // Equals compares the lists by reference, so changing the current list in place
                // raises no notification; only assigning a different list object does.
                if (Equals(DynamicFields, value))
                    return;
                _dynamicFields = value;
                OnPropertyChanged();
            }
        }

        private List<DynamicField> _dynamicFields;
        public string Item
        {
            get => _item;
            set
            {
                // string.Equals compares by content, so assigning equal text is ignored, and two
                // nulls also count as equal.
                if (string.Equals(_item, value))
                    return;
                _item = value;
                OnPropertyChanged();
            }
        }

        private string _item;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
