/*
 * Periodically synchronizes the "notification" group through the synchronizer while the tracker is
 * resumed, the network is up and a profile is active. Start registers a repeating Xamarin.Forms
 * timer and then pauses, so ticks do nothing until Resume sets the shared _running flag. Resume
 * also runs one update immediately. Pause clears the flag without removing the timer, so the
 * tracker can be paused and resumed any number of times.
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
    /// Class to update notifications
    /// </summary>
    public class NotificationTracker : INotificationTracker, IStartable
    {
        private readonly ISynchronizer _synchronizer;
        private readonly IConnectivityManager _connectivity;
        private readonly IProfileManager _profileManager;
        private Galdetec.App.DTO.Profile _userGaldetec;
        private bool _running;

        public NotificationTracker(ISynchronizer synchronizer, IProfileManager profileManager, IConnectivityManager connectivity)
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
            // The callback returns true on every tick, even when paused, so the timer keeps
            // repeating; returning false would stop it permanently.
            Device.StartTimer(Galdetec.App.Helpers.Constants.NotificationTrackerInterval, () =>
            {
                if (_running)
                {
                    UpdateNotifications();
                }

                return true;
            });

            Pause();
        }

        private void UpdateNotifications()
        {
            if (_connectivity.IsNetworkAvailable)
            {   
                // Stores the active profile in _userGaldetec on each run; the sync is skipped when
                // it is null.
                _userGaldetec = _profileManager.GetActiveProfile();
                if (_userGaldetec != null)
                {
                    _synchronizer.SynchronizeAll("notification", null);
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
            UpdateNotifications();
        }
    }
}
