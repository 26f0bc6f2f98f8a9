/*
 * Periodically checks reports to review for the active profile in two modes, CentralPoint and
 * Form, while the tracker is resumed and the network is up. Start registers a repeating
 * Xamarin.Forms timer and then pauses; Resume sets the shared _running flag and runs one check
 * immediately. The check is asynchronous. Both the timer callback and Resume start it without
 * waiting and attach a continuation that writes the exception to the console only when the task
 * faults.
 */
using System.Threading.Tasks;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.Services
{
    /// <summary>
    /// Class to update reports to review
    /// </summary>
    public class ReportsToReviewTracker : IReportsToReviewTracker, IStartable
    {
        /// <summary>
        /// Actual synchronizer instance
        /// </summary>
        private readonly ISynchronizer _synchronizer;
        private readonly IReportToReviewManager _reportToReviewManager;
        private readonly IProfileManager _profileManager;
        private readonly IConnectivityManager _connectivity;

        /// <summary>
        /// Gate read on every timer tick; false from Start until Resume.
        /// </summary>
        private bool _running;

        /// <summary>
        /// Class constructor
        /// </summary>
        public ReportsToReviewTracker(ISynchronizer synchronizer, IReportToReviewManager reportToReviewManager, IProfileManager profileManager, IConnectivityManager connectivity)
        {
            _synchronizer = synchronizer;
            _reportToReviewManager = reportToReviewManager;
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
            UpdateReportsToReview().ContinueWith(t => {
                System.Console.WriteLine(t.Exception);
            },TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Module startup
        /// </summary>
        public void Start()
        {
            Device.StartTimer(Galdetec.App.Helpers.Constants.ReportsToReviewTrackerInterval, () =>
            {
                if (_running)
                {
                   // The callback returns true right away without waiting for the check, so the
                   // timer keeps its pace. Failures are logged by the continuation instead of
                   // being left unobserved.
                   UpdateReportsToReview().ContinueWith(t =>
                   {
                       System.Console.WriteLine(t.Exception);
                   }, TaskContinuationOptions.OnlyOnFaulted);
                }

                return true;
            });

            Pause();
        }

        public void Startup()
        {
            Start();
        }

        public async Task UpdateReportsToReview()
        {
            var profile = _profileManager.GetActiveProfile();
            if (_connectivity.IsNetworkAvailable && profile != null)
            {
                // The Form check starts only after the CentralPoint one completes; if the first
                // throws, the second is skipped and the returned task faults.
                await _reportToReviewManager.CheckReportsToReview(ReportsToReviewModeEnum.CentralPoint, false);
                await _reportToReviewManager.CheckReportsToReview(ReportsToReviewModeEnum.Form, false);
            }
        }
    }
}
