/*
 * Shows a list of detail entries received as a navigation parameter. Initialize copies the given
 * list into DetailsListData and raises its change notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;

namespace Galdetec.App.ViewModels
{
    public class DetailsListViewModel : GaldetecBaseViewModel, IParametizableViewModel<List<DetailsListParameters>>
    {
        ObservableCollection<DetailsListParameters> _detailsListData;
        public ObservableCollection<DetailsListParameters> DetailsListData
        {
            get => _detailsListData;
            set
            {
                if (object.Equals(DetailsListData, value)) return;
                _detailsListData = value;
                OnPropertyChanged(nameof(DetailsListData));
            }
        }

        public DetailsListViewModel(IProfileManager profileManager) : base(profileManager)
        {
        }

        /// <summary>
        /// The collection is built from a copy of the list's elements, so later changes to the
        /// caller's list do not show up here.
        /// </summary>
        public void Initialize(List<DetailsListParameters> parameters)
        {
            DetailsListData = new ObservableCollection<DetailsListParameters>(parameters);
        }
    }
}
