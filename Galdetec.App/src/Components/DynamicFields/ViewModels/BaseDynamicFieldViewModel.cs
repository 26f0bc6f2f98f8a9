/*
 * Base view model for dynamic fields that raises PropertyChanged for its bindable properties. Both
 * setters compare against the stored value first, so listeners are told only of real changes.
 * LoadData is an overridable hook that completes at once by default, and IsBusy and ViewNavigation
 * are there for subclasses that override it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Galdetec.App.Components.DynamicFields.ViewModels
{
    public abstract class BaseDynamicFieldViewModel : INotifyPropertyChanged
    {
        #region Properties

        private INavigation _viewNavigation;
        public INavigation ViewNavigation
        {
            get => _viewNavigation;
            set
            {
                if (Equals(_viewNavigation, value))
                    return;
                _viewNavigation = value;
                OnPropertyChanged();
            }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                    return;
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        #endregion

        public async virtual Task LoadData()
        {
            await Task.CompletedTask;
        }

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this with no
        /// argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
