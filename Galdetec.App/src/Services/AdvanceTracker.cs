/*
 * Runs a repeating timer that, while resumed, starts a synchronization named "advance" when the
 * network is available and the active user id is not -1. Startup creates the timer and then leaves
 * the tracker paused, so nothing syncs until Resume is called. Pause and Resume only flip a flag
 * that the timer reads on each tick.
 */
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.Services
{
    public class AdvanceTracker : IAdvanceTracker, IStartable
    {
        private readonly ISynchronizer _synchronizer;
        private readonly IConnectivityManager _connectivity;
        private readonly IProfileManager _profileManager;

        private bool _running;

        public AdvanceTracker(ISynchronizer synchronizer, IConnectivityManager connectivity, IProfileManager profileManager)
        {
            _synchronizer = synchronizer;
            _connectivity = connectivity;
            _profileManager = profileManager;
        }

        public void Pause()
        {
            _running = false;
        }

        public void Resume()
        {
            _running = true;
        }

        public void Startup()
        {
            Start();
        }

        private void Start()
        {
            // Returning true from the callback keeps the timer firing every interval. Paused ticks
            // still run; they just do nothing.
            Device.StartTimer(Constants.AdvanceTrackerInterval, () =>
            {
                if (_connectivity.IsNetworkAvailable && _profileManager.GetActiveUserId() != -1 && _running)
                {
                    _synchronizer.SynchronizeAll("advance");
                }

                return true;
            });

            Pause();
        }
    }
}
