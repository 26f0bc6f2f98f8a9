/*
 * Periodically synchronizes expenses, reports and advances for the active profile while the
 * tracker is resumed and the network is up. Start registers a repeating Xamarin.Forms timer and
 * immediately pauses, so nothing runs until Resume sets the shared _running flag. This Resume only
 * opens the gate, so the first sync waits for the next timer tick.
 * UpdateExpenseReportAndAdvanceEntities is public and can also be called directly, with the same
 * network and profile checks.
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
    /// Class to update expense report and advances
    /// </summary>
    public class ReportTracker : IReportTracker, IStartable
    {
        /// <summary>
        /// Actual synchronizer instance
        /// </summary>
        private readonly ISynchronizer _synchronizer;
        private readonly IReportManager _reportManager;
        private readonly IProfileManager _profileManager;
        private readonly IConnectivityManager _connectivity;

        private bool _running;
        /// <summary>
        /// Last active profile read by an update; overwritten on every run and only checked for
        /// null.
        /// </summary>
        private Galdetec.App.DTO.Profile _userGaldetec;

        /// <summary>
        /// Class constructor
        /// </summary>
        public ReportTracker(ISynchronizer synchronizer, IReportManager reportManager, IProfileManager profileManager, IConnectivityManager connectivity)
        {
            _synchronizer = synchronizer;
            _reportManager = reportManager;
            _profileManager = profileManager;
            _connectivity = connectivity;
        }

        /// <summary>
        /// Pause process
        /// </summary>
        public void Pause()
        {
            _running = false;
        }

        /// <summary>
        /// Resume process
        /// </summary>
        public void Resume()
        {
            _running = true;
        }

        /// <summary>
        /// Module startup
        /// </summary>
        public void Start()
        {
            Device.StartTimer(Galdetec.App.Helpers.Constants.ReportTrackerInterval, () =>
            {
                if (_running)
                {
                   this.UpdateExpenseReportAndAdvanceEntities();
                }

                return true;
            });

            this.Pause();
        }

        public void Startup()
        {
            this.Start();
        }


        /// <summary>
        /// Synchronizes expenses, reports and advances of the active profile
        /// </summary>
        public void UpdateExpenseReportAndAdvanceEntities()
        {
            if (_connectivity.IsNetworkAvailable)
            {
                _userGaldetec = _profileManager.GetActiveProfile();
                if (_userGaldetec != null)
                {
                    // Runs the "expense" group first, then the Report and Advance entity types,
                    // each with the SynchronizationDirection enum's default value. An exception
                    // from an earlier call stops the later ones.
                    _synchronizer.SynchronizeAll("expense", null);
                    _synchronizer.Synchronize<Galdetec.App.Data.Entities.Report>(null, default(SynchronizationDirection));
                    _synchronizer.Synchronize<Galdetec.App.Data.Entities.Advance>(null, default(SynchronizationDirection));
                }
            }
        }
    }
}
