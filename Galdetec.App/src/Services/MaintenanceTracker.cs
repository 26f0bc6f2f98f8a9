/*
 * Periodically asks the maintenance manager to fetch the maintenance status while the tracker is
 * resumed and the network is up. Start registers a repeating Xamarin.Forms timer whose callback
 * reads the shared _running flag, then pauses at once. Ticks therefore do nothing until Resume
 * sets the flag and runs one check immediately. Pause clears the flag again but leaves the timer
 * registered.
 */
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.Services
{
    /// <summary>
    /// Class to check the maintenance status
    /// </summary>
    internal class MaintenanceTracker : IMaintenanceTracker, IStartable
    {
        private readonly IConnectivityManager _connectivity;
        private readonly IMaintenanceManager _maintenanceManager;
        private readonly IProfileManager _profileManager;
        /// <summary>
        /// Gate read by the timer callback on every tick; false from Start until Resume is called.
        /// </summary>
        private bool _running;

        public MaintenanceTracker(IMaintenanceManager maintenanceManager, IConnectivityManager connectivity, IProfileManager profileManager)
        {
            _connectivity = connectivity;
            _maintenanceManager = maintenanceManager;
            _profileManager = profileManager;
        }

        public void Start()
        {
            Device.StartTimer(Constants.MaintenanceTrackerInterval, () =>
            {
                if (_running)
                {
                   this.CheckMaintenanceStatus();
                }

                return true;
            });

            this.Pause();
        }

        public void CheckMaintenanceStatus()
        {
            var pushStatus = this._profileManager.GetNotificationStatus();
            // With no network the fetch is skipped, and nothing is retried before the next tick or
            // the next Resume.
            if (_connectivity.IsNetworkAvailable)
            {
                _maintenanceManager.FetchMaintenanceStatus();
            }
        }

        public void Pause()
        {
            _running = false;
        }

        public void Resume()
        {
            _running = true;
            CheckMaintenanceStatus();
        }

        public void Startup()
        {
            this.Start();
        }

    }
}
