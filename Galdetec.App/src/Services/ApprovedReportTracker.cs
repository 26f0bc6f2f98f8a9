/*
 * Periodically asks the report manager to check approved reports while the tracker is resumed.
 * Start creates a timer that keeps ticking for as long as the app runs, then leaves the tracker
 * paused. Resume turns the ticks back on and also runs one check immediately. Every check is
 * skipped unless the network is available and there is an active profile.
 */
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.Services
{
    /// <summary>
    /// Checks for Approved TravelReports when App is running
    /// </summary>
    public class ApprovedReportTracker : IApprovedReportTracker, IStartable
    {
        private readonly ISynchronizer _synchronizer;
        private readonly IReportManager _reportManager;
        private readonly IProfileManager _profileManager;
        private readonly IConnectivityManager _connectivity;

        private bool _running;


        public ApprovedReportTracker(ISynchronizer synchronizer, IReportManager reportManager, IProfileManager profileManager, IConnectivityManager connectivity)
        {
            _synchronizer = synchronizer;
            _reportManager = reportManager;
            _profileManager = profileManager;
            _connectivity = connectivity;
        }

        public void Pause()
        {
            _running = false;
        }

        public void Resume()
        {
            _running = true;
            UpdateApprovedReports();
        }

        public void Start()
        {
            // Returning true keeps the timer alive after each tick. Pause stops the work but not
            // the timer, and each call to Start or Startup adds another timer.
            Device.StartTimer(Constants.AprovedReportTrackerInterval, () =>
            {
                if (_running)
                {
                    UpdateApprovedReports();
                }

                return true;
            });

            Pause();
        }

        public void Startup()
        {
            Start();
        }

        private void UpdateApprovedReports()
        {
            var profile = _profileManager.GetActiveProfile();

            // The network and profile checks live here rather than in the timer callback, so the
            // immediate check from Resume is guarded as well.
            if (_connectivity.IsNetworkAvailable && profile != null)
            {
                _reportManager.CheckApprovedReports(1);
            }
        }
    }
}
