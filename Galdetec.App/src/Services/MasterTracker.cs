/*
 * Periodically synchronizes the "master" group through the synchronizer while the tracker is
 * resumed, the network is up and a profile is active. Start registers a repeating Xamarin.Forms
 * timer, then pauses, so its ticks skip work until Resume sets the shared _running flag. Resume
 * also syncs once immediately. Pause clears the flag but leaves the timer registered, so a later
 * Resume only reopens the gate.
 */
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.Services
{
    /// <summary>
    /// Class to update Masters
    /// </summary>
    public class MasterTracker : IMasterTracker, IStartable
    {
        private readonly ISynchronizer _synchronizer;
        private readonly IConnectivityManager _connectivity;
        private readonly IProfileManager _profileManager;
        private Galdetec.App.DTO.Profile _userGaldetec;
        private bool _running;

        public MasterTracker(ISynchronizer synchronizer, IProfileManager profileManager, IConnectivityManager connectivity)
        {
            _synchronizer = synchronizer;
            _connectivity = connectivity;
            _profileManager = profileManager;
        }

        public void Startup()
        {
            Start();
        }

        public void Start()
        {
            Device.StartTimer(Galdetec.App.Helpers.Constants.MasterTrackerInterval, () =>
            {
                if (_running)
                {
                   UpdateMasters();
                }

                return true;
            });

            Pause();
        }

        private void UpdateMasters()
        {
            // Both checks gate the sync: with no network or no active profile the call returns
            // without work, and nothing is retried before the next tick or Resume.
            if (_connectivity.IsNetworkAvailable)
            {
                _userGaldetec = _profileManager.GetActiveProfile();
                if (_userGaldetec != null)
                {
                    _synchronizer.SynchronizeAll("master", null);
                }
            }
        }

        public void Pause()
        {
            _running = false;
        }

        public void Resume()
        {
            _running = true;
            UpdateMasters();
        }
    }
}
