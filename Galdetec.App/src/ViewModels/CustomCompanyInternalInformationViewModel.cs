/*
 * Shows company-specific internal information as HTML fetched through the profile manager.
 * NetworkAvailable tells the view whether content could be loaded: it is false when offline or
 * when the fetch throws. Loading starts from the constructor, and IsFirstTime is cleared once the
 * attempt ends, whatever the outcome.
 */
using System;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.ViewModels
{
    public class CustomCompanyInternalInformationViewModel : GaldetecBaseViewModel
    {
        private readonly IProfileManager _profileManager;
        private readonly IConnectivityManager _connectivityManager;

        private string _htmlSource;

        public string HTMLSource
        {
            get => _htmlSource;
            set
            {
                // Ordinal comparison means only exact character-for-character equal HTML skips the
                // notification.
                if (string.Equals(_htmlSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                _htmlSource = value;
                OnPropertyChanged();
            }
        }

        private bool _networkAvailable;

        public bool NetworkAvailable
        {
            get => _networkAvailable;
            set
            {
                if (_networkAvailable == value)
                {
                    return;
                }

                _networkAvailable = value;
                OnPropertyChanged();
            }
        }

        public CustomCompanyInternalInformationViewModel(IProfileManager profileManager,IConnectivityManager connectivityManager) : base(profileManager)
        {
            _profileManager = profileManager;
            _connectivityManager = connectivityManager;
            LoadData();
        }

        /// <summary>
        /// Async void lets the constructor start loading without awaiting; the constructor returns
        /// at the first await and the rest completes later.
        /// </summary>
        private async void LoadData()
        {

            if (_connectivityManager.IsNetworkAvailable)
            {
                // Set to true before the fetch, so the view treats the network as available while
                // loading.
                this.NetworkAvailable = true;
                try
                {
                    HTMLSource = await _profileManager.GetCustomCompanyInternalInformation();
                }
                catch (Exception)
                {
                    // Any exception marks the content unavailable and leaves HTMLSource at its
                    // previous value.
                    this.NetworkAvailable = false;
                }
            }
            else
            {
                this.NetworkAvailable = false;
            }

            // Reached on every path, including offline and failed fetches.
            IsFirstTime = false;
        }
    }
}
