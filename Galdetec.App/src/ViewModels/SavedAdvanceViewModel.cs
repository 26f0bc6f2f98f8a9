/*
 * Shows the active user's advances in two lists, active and liquidated, with two tab flags that
 * say which list is showing. Both lists are filled from the advance manager when the page appears,
 * and they are filled again whenever a synchronization of advances finishes, whether it comes from
 * the refresh command or from a subscribed event. Selecting an item in either list opens an edit
 * page or a detail page based on its status, unless a sync conflict is pending on it. OnAppearing
 * and OnDisappearing work as a pair: they resume and pause the advance tracker and subscribe and
 * unsubscribe the "ComeBackFromBackground" message.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services.Interfaces;

using Xamarin.Forms;
using ToastNotificationType = Galdetec.App.Core.Helpers.ToastNotificationType;

namespace Galdetec.App.ViewModels
{
    public class SavedAdvanceViewModel : GaldetecBaseViewModel
    {
        private readonly ISynchronizer _synchronizer;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IAdvanceManager _advanceManager;
        /// <summary>
        /// The tracker is resumed while the page is visible and after a return from the background,
        /// and it is paused when the page disappears.
        /// </summary>
        private readonly IAdvanceTracker _advanceTracker;

        /// <summary>
        /// Drives the refresh indicator. RefreshCommand clears it when no network is available or
        /// when its synchronize callback runs.
        /// </summary>
        private bool isRefreshing;

        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                if (isRefreshing == value) return;
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// ChangeFilter keeps this flag and ActiveLiquidatedAdvancesTab opposite to each other. The
        /// constructor starts with this flag true.
        /// </summary>
        private bool activeActiveAdvancesTab;

        public bool ActiveActiveAdvancesTab
        {
            get => activeActiveAdvancesTab;
            set
            {
                if (activeActiveAdvancesTab == value) return;
                activeActiveAdvancesTab = value;
                OnPropertyChanged(nameof(ActiveActiveAdvancesTab));
            }
        }

        private bool activeLiquidatedAdvancesTab;

        public bool ActiveLiquidatedAdvancesTab
        {
            get => activeLiquidatedAdvancesTab;
            set
            {
                if (activeLiquidatedAdvancesTab == value) return;
                activeLiquidatedAdvancesTab = value;
                OnPropertyChanged(nameof(ActiveLiquidatedAdvancesTab));
            }
        }

        /// <summary>
        /// ChangeFilter sets this from the command parameter, and OnActivated resets it to
        /// ActiveAdvances. Setting it here does not change the tab flags; only ChangeFilter does.
        /// </summary>
        private AdvancesFilterEnum filterSelected;

        public AdvancesFilterEnum FilterSelected
        {
            get => filterSelected;
            set
            {
                if (filterSelected == value) return;
                filterSelected = value;
                OnPropertyChanged(nameof(FilterSelected));
            }
        }

        /// <summary>
        /// These computed flags raise no notifications of their own. The collection setters and
        /// UpdateOnPropertyChange raise them, so adding items to the current collection does not
        /// refresh them.
        /// </summary>
        public bool EmptyAdvances => ActiveAdvancesData == null || !ActiveAdvancesData.Any();
        public bool EmptyLiquidatedAdvances => LiquidatedAdvancesData == null || !LiquidatedAdvancesData.Any();
        /// <summary>
        /// When no active profile was found, _userProfile is null and the result is true.
        /// </summary>
        public bool CanCreateAdvances => _userProfile?.CanCreateAdvances ?? true;

        /// <summary>
        /// True when either list has at least one item. For example, 0 active and 2 liquidated
        /// advances gives true.
        /// </summary>
        public bool ShowLists =>
            (ActiveAdvancesData != null && ActiveAdvancesData.Any()) ||
            (LiquidatedAdvancesData != null && LiquidatedAdvancesData.Any());

        private ObservableCollection<Advance> activeAdvancesData;

        public ObservableCollection<Advance> ActiveAdvancesData
        {
            get => activeAdvancesData;
            set
            {
                // ObservableCollection uses reference equality, so each new instance from
                // LoadAdvancesData passes this check and raises the notifications below.
                if (Equals(ActiveAdvancesData, value)) return;
                activeAdvancesData = value;
                OnPropertyChanged(nameof(EmptyAdvances));
                OnPropertyChanged(nameof(ShowLists));
                OnPropertyChanged("ActiveAdvancesData");
            }
        }

        private ObservableCollection<Advance> liquidatedAdvancesData;

        public ObservableCollection<Advance> LiquidatedAdvancesData
        {
            get => liquidatedAdvancesData;
            set
            {
                if (Equals(LiquidatedAdvancesData, value)) return;
                liquidatedAdvancesData = value;
                OnPropertyChanged(nameof(EmptyLiquidatedAdvances));
                OnPropertyChanged(nameof(ShowLists));
                OnPropertyChanged("LiquidatedAdvancesData");
            }
        }

        private ICommand changeFilterCommand;

        public ICommand ChangeFilterCommand
        {
            get => changeFilterCommand;
            set
            {
                if (Equals(changeFilterCommand, value)) return;
                changeFilterCommand = value;
                OnPropertyChanged(nameof(ChangeFilterCommand));
            }
        }

        private ICommand newAdvanceCommand;

        public ICommand NewAdvanceCommand
        {
            get => newAdvanceCommand;
            set
            {
                if (Equals(newAdvanceCommand, value)) return;
                newAdvanceCommand = value;
                OnPropertyChanged(nameof(NewAdvanceCommand));
            }
        }

        /// <summary>
        /// Read once in the constructor, so a later change of the active profile does not reach
        /// CanCreateAdvances.
        /// </summary>
        protected Profile _userProfile;

        private Advance _selectedLiquidatedAdvanceData;

        /// <summary>
        /// Selecting an item opens that advance. Setting the item already held returns early and
        /// does not open it again, and setting null only clears the selection.
        /// </summary>
        public Advance SelectedLiquidatedAdvanceData
        {
            get => _selectedLiquidatedAdvanceData;
            set
            {
                if (Equals(_selectedLiquidatedAdvanceData, value)) return;

                _selectedLiquidatedAdvanceData = value;
                OnPropertyChanged(nameof(SelectedLiquidatedAdvanceData));

                if (_selectedLiquidatedAdvanceData != null)
                {
                    NavigateToAdvance(value);
                }
            }
        }

        private Advance _selectedAdvanceData;

        public Advance SelectedAdvanceData
        {
            get => _selectedAdvanceData;
            set
            {
                if (Equals(_selectedAdvanceData, value))
                    return;

                _selectedAdvanceData = value;
                OnPropertyChanged(nameof(SelectedAdvanceData));
                if (_selectedAdvanceData != null)
                {
                    NavigateToAdvance(value);
                }
            }
        }

        /// <summary>
        /// The collections start empty, so EmptyAdvances is true and ShowLists is false until
        /// LoadAdvancesData runs. The event subscriptions are registered last.
        /// </summary>
        public SavedAdvanceViewModel(IAdvanceTracker advanceTracker, IAdvanceManager advanceManager,
            IAdvanceRepository advanceRepository, ISynchronizer synchronizer,
            IConnectivityManager connectivityManager, IProfileManager profileManager) : base(profileManager)
        {
            _advanceTracker = advanceTracker;
            _advanceManager = advanceManager;
            _synchronizer = synchronizer;
            _connectivityManager = connectivityManager;

            _userProfile = ProfileManager.GetActiveProfile();

            ChangeFilterCommand = new Command(ChangeFilter);

            ActiveActiveAdvancesTab = true;
            ActiveAdvancesData = new ObservableCollection<Advance>();
            LiquidatedAdvancesData = new ObservableCollection<Advance>();
            NewAdvanceCommand = new Command(NewAdvance);

            Subscriptions();
        }

        /// <summary>
        /// The parameter goes through ToString before the int parse, so an int or a numeric string
        /// such as "1" works. Text that is not a number leaves everything unchanged. A number that
        /// matches neither case sets FilterSelected but leaves both tab flags as they were.
        /// </summary>
        private void ChangeFilter(object filterValue)
        {
            if (!int.TryParse(filterValue.ToString(), out var value)) return;

            FilterSelected = (AdvancesFilterEnum)value;
            switch (FilterSelected)
            {
                case AdvancesFilterEnum.ActiveAdvances:
                    ActiveActiveAdvancesTab = true;
                    ActiveLiquidatedAdvancesTab = false;

                    break;
                case AdvancesFilterEnum.LiquidatedAdvances:
                    ActiveActiveAdvancesTab = false;
                    ActiveLiquidatedAdvancesTab = true;

                    break;
            }
        }

        public override void OnActivated()
        {
            FilterSelected = AdvancesFilterEnum.ActiveAdvances;
        }

        /// <summary>
        /// Both handlers reload the lists from the advance manager. The first reacts only to the
        /// Advance data entity, and the second only to the "advance" group that RefreshCommand
        /// passes to SynchronizeAll.
        /// </summary>
        private void Subscriptions()
        {
            SubscribeToEvent<EntitySynchronizationFinished>(msg =>
            {
                if (msg.EntityType == typeof(Galdetec.App.Data.Entities.Advance))
                {
                    LoadAdvancesData();
                }
            });

            SubscribeToEvent<SynchronizationFinished>(msg =>
            {
                if(msg.Group != null && msg.Group == "advance")
                {
                    LoadAdvancesData();
                }
            });
        }

        /// <summary>
        /// Goes to the root page and returns true so that the back press counts as handled here.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            Navigation.PushRootAsync();
            return true;
        }


        /// <summary>
        /// async void because it runs as a Command action, which cannot be awaited.
        /// </summary>
        private async void NewAdvance()
        {
            await Navigation.PushAsync<NewAdvanceViewModel>();
        }

        /// <summary>
        /// Queries both lists for the active user id and replaces each collection with a new
        /// instance, which makes both setters fire. It then raises the derived flags again and
        /// clears the base IsFirstTime flag.
        /// </summary>
        private void LoadAdvancesData()
        {
            var activeUserId = ProfileManager.GetActiveUserId();

            var activeAdvances = _advanceManager.GetActiveAdvances(activeUserId);
            ActiveAdvancesData = new ObservableCollection<Advance>(activeAdvances);

            var liquidatedAdvances = _advanceManager.GetLiquidatedAdvances(activeUserId);
            LiquidatedAdvancesData = new ObservableCollection<Advance>(liquidatedAdvances);

            UpdateOnPropertyChange();
            IsFirstTime = false;
        }

        /// <summary>
        /// Recalculates the bound empty and visibility flags that come from the two collections.
        /// </summary>
        private void UpdateOnPropertyChange()
        {
            OnPropertyChanged(nameof(EmptyAdvances));
            OnPropertyChanged(nameof(EmptyLiquidatedAdvances));
            OnPropertyChanged(nameof(ShowLists));
        }

        /// <summary>
        /// The subscription made here is removed in OnDisappearing, so the two overrides must stay
        /// paired. The tracker is also resumed at once, because appearing may not come from the
        /// background.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<object>(this, "ComeBackFromBackground", (arg) =>
            {
                _advanceTracker.Resume();
            });
            _advanceTracker.Resume();

            LoadAdvancesData();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<object>(this, "ComeBackFromBackground");
            _advanceTracker.Pause();
        }

        /// <summary>
        /// Builds a new Command each time the property is read. With no network it shows a toast
        /// and stops the indicator. Otherwise it starts both synchronizations, and the Advance
        /// callback stops the indicator and reloads the lists.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(a =>
                {
                    if (!_connectivityManager.IsNetworkAvailable)
                    {
                        Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"), ToastNotificationType.Info);
                        IsRefreshing = false;
                        return;
                    }

                    _synchronizer.SynchronizeAll("advance");
                    _synchronizer.Synchronize<Galdetec.App.Data.Entities.Advance>(msg =>
                    {
                        IsRefreshing = false;
                        LoadAdvancesData();
                    });
                });
            }
        }


        /// <summary>
        /// An advance whose upload conflict is pending or pre-processed only gets an info toast and
        /// is not opened.
        /// </summary>
        private async void NavigateToAdvance(Advance advance)
        {
            if (advance.SyncState == SynchronizationState.ConflictUploadPending ||
                advance.SyncState == SynchronizationState.ConflictUploadPreProcessed)
            {
                Toast(LiteralsHelper.GetLiteral("RefreshingExpensesView_Synchronization"),
                    ToastNotificationType.Info);
                return;
            }

            // Initial and Rejected advances open in NewAdvanceViewModel with the advance passed
            // in. Requested, Current, Approved and Liquidated advances open in
            // AdvanceDetailViewModel. Any other StatusId opens nothing.
            switch (advance.StatusId)
            {
                case (int) AdvanceStatusEnum.Initial:
                case (int) AdvanceStatusEnum.Rejected:
                {
                    await Navigation.PushAsync<NewAdvanceViewModel, Advance>(advance);
                }
                    break;
                case (int) AdvanceStatusEnum.Requested:
                case (int) AdvanceStatusEnum.Current:
                case (int) AdvanceStatusEnum.Approved:
                case (int) AdvanceStatusEnum.Liquidated:
                {
                    await Navigation.PushAsync<AdvanceDetailViewModel, Advance>(advance);
                }
                    break;
            }
        }
    }
}
