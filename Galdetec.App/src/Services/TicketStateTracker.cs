/*
 * Keeps expense ticket states in sync with the server on two timers, one for foreground and one
 * for background mode, both driven by a nullable _running flag. SetForegroundMode,
 * SetBackgroundMode and Stop switch that flag between true, false and null. Each timer tick reads
 * the flag to decide whether to call RequestTicketStatesFromServer. In background mode the sync
 * also requires tickets of the active profile that are still uploading or pending. Startup is the
 * public way into the private Start, which registers both timers.
 */
using System.Linq;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.Services
{
    /// <summary>
    /// Class to update ticket states
    /// </summary>
    public class TicketStateTracker : ITicketStateTracker, IStartable
    {
        private readonly ISynchronizer _synchronizer;
        private readonly IConnectivityManager _connectivity;
        private readonly IProfileManager _profileManager;
        private readonly IExpenseRepository _expenseRepository;

        /// <summary>
        /// Three states: true is foreground, false is background, and null is stopped and the
        /// initial value, so neither timer does work until a mode is set.
        /// </summary>
        private bool? _running;
        /// <summary>
        /// True only when _running is false: null gives !(true) = false, true gives false, and
        /// false gives true.
        /// </summary>
        private bool _background => !(_running ?? true);
        private Galdetec.App.DTO.Profile _userGaldetec;

        public TicketStateTracker(ISynchronizer synchronizer, IConnectivityManager connectivity, IProfileManager profileManager, IExpenseRepository expenseRepository)
        {
            _synchronizer = synchronizer;
            _connectivity = connectivity;
            _profileManager = profileManager;
            _expenseRepository = expenseRepository;
        }

        public void Startup()
        {
            this.Start();
        }

        private void Start()
        {
            Device.StartTimer(Galdetec.App.Helpers.Constants.ExpenseTrackerInterval, () =>
            {
                if (_running ?? false)
                {
                    this.RequestTicketStatesFromServer();
                }

                return true;
            });

            // Ticks only in background mode, and then only while the repository still holds
            // tickets in the BPO process, so idle background ticks make no server call.
            Device.StartTimer(Galdetec.App.Helpers.Constants.BackgroundExpenseTrackerInterval, () =>
            {
                if (_background && ThereAreTicketsInBPOProcess())
                {
                    this.RequestTicketStatesFromServer();
                }

                return true;
            });
        }

        private bool ThereAreTicketsInBPOProcess()
        {
            _userGaldetec = _profileManager.GetActiveProfile();
            // Counts only tickets of the active profile that are not removed, not in a report, not
            // a justificant, and uploading or pending; with no active profile it returns false.
            return _userGaldetec != null && _expenseRepository.Select(x => x.IdProfile == _userGaldetec.IdMaster && !x.IsRemoved && (x.ReportId == null && !x.IsJustificant && (x.State == (int)DTO.Enum.ExpenseStateEnum.Uploading || x.State == (int)DTO.Enum.ExpenseStateEnum.Pending))).Any();
        }

        public void RequestTicketStatesFromServer()
        {
            _userGaldetec = _profileManager.GetActiveProfile();
            if (_connectivity.IsNetworkAvailable && _userGaldetec != null)
            {
                _synchronizer.SynchronizeAll("expense", null);
            }
        }

        public void SetBackgroundMode()
        {
            _running = false;
        }

        public void Stop()
        {
            _running = null;
        }

        public void SetForegroundMode()
        {
            _running = true;
        }
    }
}
