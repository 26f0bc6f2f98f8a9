/*
 * Shows a user's expense reports in three tabs (own reports, reports awaiting this user's review,
 * and approved reports) and keeps each tab's bound collection in step with local data and remote
 * fetches. Remote results arrive through manager events and synchronizer messages, whose handlers
 * call the matching Load*Data method to rebuild a collection and raise notifications for the
 * derived flags. OnAppearing attaches the manager handlers, resumes the trackers and loads all
 * three lists, and OnDisappearing detaches and pauses them again. Paging state for the approved
 * and review lists lives in fields, and a placeholder item is appended to a list while more pages
 * are expected. Deleting a report detaches its expenses and mileages, deletes its advances and
 * marks the report as removed.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Helpers;
using Galdetec.App.Services;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Enum;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.Synchronizers;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Galdetec.App.Helpers.LiteralsHelper;

namespace Galdetec.App.ViewModels
{
    public class SavedReportViewModel : GaldetecBaseViewModel
    {
        #region Variables

        /// <summary>
        /// Number of the approved-reports page last requested. LoadMoreApprovedReports increments
        /// it before each request, so the first load-more asks for page 2.
        /// RefreshApprovedReportsCommand passes page 1 directly and leaves this field untouched.
        /// </summary>
        int _pageApprovedReport = 1;
        /// <summary>
        /// While true, LoadApprovedReportsData appends a placeholder item and
        /// LoadMoreApprovedReports may request another page. Only EndGettingApprovedReports sets it
        /// to false, and nothing in this class sets it back to true.
        /// </summary>
        bool _thereAreMoreApprovedReportsToDownload = true;
        /// <summary>
        /// Same paging rule for the review list: it gates LoadMoreReportsToReview and the
        /// placeholder in LoadReportsToReviewData. Only EndGettingOlderReportsToReview sets it to
        /// false.
        /// </summary>
        bool _thereAreMoreReportsToReviewToDownload = true;

        #endregion

        private readonly IReportRepository _reportRepository;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IMileageExpenseRepository _mileageExpenseRepository;
        private readonly ISynchronizer _synchronizer;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IReportManager _reportManager;
        private readonly IReportToReviewManager _reportToReviewManager;
        private readonly IReportTracker _reportTracker;
        private readonly IReportsToReviewTracker _reportsToReviewTracker;
        private readonly IAdvanceManager _advanceManager;
        private readonly IExpenseManager _expenseManager;
        
        /// <summary>
        /// Active profile, read once in the constructor. It supplies CanDeleteReport for the delete
        /// decisions and the flag behind CanCreateReports.
        /// </summary>
        protected Profile _userProfile;

        #region Private properties

        private bool _isRefreshing;
        private bool _isRefreshingApprovedReports;
        private bool _loadingMoreApprovedReports;
        private bool _isRefreshingReportsToReview;
        private bool _loadingMoreReportsToReview;
        private bool _activeMyReportsTab;
        private bool _activeToReviewTab;
        private bool _activeApprovedTab;
        private ReportsFilterEnum _filterSelected;
        private bool _showReportsToReviewTab;
        #endregion

        #region InnerProperties
        /// <summary>
        /// Pull-to-refresh state of the own-reports list. RefreshCommand clears it when there is no
        /// network, or later in the report synchronization callback.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// Pull-to-refresh state of the approved list. It is cleared by
        /// RefreshApprovedReportsCommand when offline, and otherwise by EndGettingApprovedReports.
        /// </summary>
        public bool IsRefreshingApproverReports
        {
            get { return _isRefreshingApprovedReports; }
            set
            {
                if (_isRefreshingApprovedReports == value)
                    return;

                _isRefreshingApprovedReports = value;
                OnPropertyChanged(nameof(IsRefreshingApproverReports));
            }
        }

        /// <summary>
        /// Guards the approved list against overlapping load-more requests. LoadMoreApprovedReports
        /// sets it before asking the manager, and EndGettingApprovedReports clears it when the
        /// answer comes in.
        /// </summary>
        private bool _isLoadingMoreApprovedReports
        {
            get { return _loadingMoreApprovedReports; }
            set
            {
                if (_loadingMoreApprovedReports == value)
                    return;

                _loadingMoreApprovedReports = value;
                OnPropertyChanged(nameof(_isLoadingMoreApprovedReports));
            }
        }
        
        /// <summary>
        /// Pull-to-refresh state of the review list. It is cleared when offline, or by
        /// EndGettingNewerReportsToReview after a refresh in New mode.
        /// </summary>
        public bool IsRefreshingReportsToReview
        {
            get { return _isRefreshingReportsToReview; }
            set
            {
                if (_isRefreshingReportsToReview == value)
                    return;

                _isRefreshingReportsToReview = value;
                OnPropertyChanged(nameof(IsRefreshingReportsToReview));
            }
        }

        /// <summary>
        /// Guards the review list against overlapping load-more requests. It is set in
        /// LoadMoreReportsToReview and cleared only in EndGettingOlderReportsToReview.
        /// </summary>
        private bool _isLoadingMoreReportsToReview
        {
            get { return _loadingMoreReportsToReview; }
            set
            {
                if (_loadingMoreReportsToReview == value)
                    return;

                _loadingMoreReportsToReview = value;
                OnPropertyChanged(nameof(_isLoadingMoreReportsToReview));
            }
        }

        /// <summary>
        /// The three Active*Tab flags are always set together by the constructor, ChangeFilter,
        /// ChangeFilterIfNeeded and OnActivated, so that exactly one of them is true after each of
        /// those calls.
        /// </summary>
        public bool ActiveMyReportsTab
        {
            get { return _activeMyReportsTab; }
            set
            {
                if (_activeMyReportsTab == value)
                    return;

                _activeMyReportsTab = value;
                OnPropertyChanged(nameof(ActiveMyReportsTab));
            }
        }

        public bool ActiveToReviewTab
        {
            get { return _activeToReviewTab; }
            set
            {
                if (_activeToReviewTab == value)
                    return;

                _activeToReviewTab = value;
                OnPropertyChanged(nameof(ActiveToReviewTab));
            }
        }

        public bool ActiveApprovedTab
        {
            get { return _activeApprovedTab; }
            set
            {
                if (_activeApprovedTab == value)
                    return;

                _activeApprovedTab = value;
                OnPropertyChanged(nameof(ActiveApprovedTab));
            }
        }

        /// <summary>
        /// Current tab filter. ChangeFilter and ChangeFilterIfNeeded set it together with the
        /// matching Active*Tab flags, and OnActivated resets it to UserReports.
        /// </summary>
        public ReportsFilterEnum FilterSelected
        {
            get { return _filterSelected; }
            set
            {
                if (_filterSelected == value)
                    return;

                _filterSelected = value;
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged(nameof(FilterSelected));
            }
        }

        /// <summary>
        /// Computed in LoadReportsToReviewData. It is false for a delegated approver session, and
        /// otherwise true only when the review list has items.
        /// </summary>
        public bool ShowReportsToReviewTab
        {
            get { return _showReportsToReviewTab; }
            set
            {
                if (_showReportsToReviewTab == value)
                    return;

                _showReportsToReviewTab = value;
                OnPropertyChanged(nameof(ShowReportsToReviewTab));
            }
        }
        #endregion

        #region Inhered Properties
        /// <summary>
        /// True when the own-reports collection is null or holds zero items.
        /// </summary>
        public bool EmptyReports
        {
            get
            {
                return this.MenuItemReportsData == null || !this.MenuItemReportsData.Any();
            }
        }

        /// <summary>
        /// The placeholder item is only appended when real items exist, so it never makes an
        /// otherwise empty review list count as non-empty here.
        /// </summary>
        public bool EmptyReportsToReview
        {
            get
            {
                return this.ReportsToReviewData == null || !this.ReportsToReviewData.Any();
            }
        }

        public bool HaveApprovedReports
        {
            get { return ApprovedReportData != null && ApprovedReportData.Any(); }
        }

        /// <summary>
        /// True when both the approved and the review lists are null or empty, whatever the
        /// own-reports list holds.
        /// </summary>
        public bool HaveOnlyOwnReports
        {
            get
            {
                return (ApprovedReportData == null || !ApprovedReportData.Any()) &&
                       (ReportsToReviewData == null || !ReportsToReviewData.Any()) &&
                       true;
            }
        }

        /// <summary>
        /// True as soon as any one of the three lists holds at least one item.
        /// </summary>
        public bool ShowLists
        {
            get
            {
                return (MenuItemReportsData != null && MenuItemReportsData.Any()) ||
                       (ReportsToReviewData != null && ReportsToReviewData.Any()) ||
                       (ApprovedReportData != null && ApprovedReportData.Any());
            }
        }

        /// <summary>
        /// Falls back to true when no profile was loaded into _userProfile.
        /// </summary>
        public bool CanCreateReports => _userProfile?.ShowButtonReportCreate ?? true;

        ObservableCollection<MenuItemReport> _menuItemReportsData;
        /// <summary>
        /// ObservableCollection does not override Equals, so the guard compares references. The
        /// Load*Data methods always assign a new collection, so every reload raises these
        /// notifications.
        /// </summary>
        public ObservableCollection<MenuItemReport> MenuItemReportsData
        {
            get { return _menuItemReportsData; }
            set
            {
                if (Equals(MenuItemReportsData, value))
                    return;

                _menuItemReportsData = value;
                OnPropertyChanged(nameof(EmptyReports));
                OnPropertyChanged(nameof(ShowLists));
                OnPropertyChanged(nameof(MenuItemReportsData));
            }
        }

        ObservableCollection<ReportToReview> _reportsToReviewData;
        /// <summary>
        /// Same reference guard as MenuItemReportsData. Assigning a new collection also refreshes
        /// the derived EmptyReportsToReview, HaveOnlyOwnReports and ShowLists flags.
        /// </summary>
        public ObservableCollection<ReportToReview> ReportsToReviewData
        {
            get { return _reportsToReviewData; }
            set
            {
                if (Equals(ReportsToReviewData, value))
                    return;

                _reportsToReviewData = value;
                OnPropertyChanged(nameof(EmptyReportsToReview));
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged(nameof(HaveOnlyOwnReports));
                OnPropertyChanged(nameof(ShowLists));
                OnPropertyChanged(nameof(ReportsToReviewData));
            }
        }

        ObservableCollection<DTO.Report> _approvedReportsData;
        /// <summary>
        /// Holds approved reports plus, while more pages are expected, one placeholder with
        /// IsFakeRefreshingItem set.
        /// </summary>
        public ObservableCollection<DTO.Report> ApprovedReportData
        {
            get { return _approvedReportsData; }
            set
            {
                if (Equals(ApprovedReportData, value))
                    return;

                _approvedReportsData = value;
                OnPropertyChanged(nameof(HaveApprovedReports));
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged(nameof(HaveOnlyOwnReports));
                OnPropertyChanged(nameof(ShowLists));
                OnPropertyChanged(nameof(ApprovedReportData));
            }
        }

        ICommand _changeFilterCommand;
        /// <summary>
        /// The command properties are assigned once in the constructor. Each MenuItemReport
        /// receives either DeleteReportCommand or CannotDeleteReportCommand from LoadReportsData.
        /// </summary>
        public ICommand ChangeFilterCommand
        {
            get { return _changeFilterCommand; }
            set
            {
                if (Equals(_changeFilterCommand, value))
                    return;

                _changeFilterCommand = value;
                OnPropertyChanged(nameof(ChangeFilterCommand));
            }
        }

        ICommand _newReportCommand;
        public ICommand NewReportCommand
        {
            get { return _newReportCommand; }
            set
            {
                if (Equals(_newReportCommand, value))
                    return;

                _newReportCommand = value;
                OnPropertyChanged(nameof(NewReportCommand));
            }
        }

        ICommand _deleteReportCommand;
        public ICommand DeleteReportCommand
        {
            get { return _deleteReportCommand; }
            set
            {
                if (Equals(_deleteReportCommand, value))
                    return;

                _deleteReportCommand = value;
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged(nameof(DeleteReportCommand));
            }
        }

        ICommand _cannotDeleteReportCommand;
        public ICommand CannotDeleteReportCommand
        {
            get { return _cannotDeleteReportCommand; }
            set
            {
                if (Equals(_cannotDeleteReportCommand, value))
                    return;

                _cannotDeleteReportCommand = value;
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged(nameof(CannotDeleteReportCommand));
            }
        }

        ICommand _loadMoreApprovedReportsCommand;
        public ICommand LoadMoreApprovedReportsCommand
        {
            get { return _loadMoreApprovedReportsCommand; }
            set
            {
                if (Equals(_loadMoreApprovedReportsCommand, value))
                    return;

                _loadMoreApprovedReportsCommand = value;
                OnPropertyChanged(nameof(LoadMoreApprovedReportsCommand));
            }
        }

        ICommand _loadMoreReportsToReviewCommand;
        public ICommand LoadMoreReportsToReviewCommand
        {
            get { return _loadMoreReportsToReviewCommand; }
            set
            {
                if (Equals(_loadMoreReportsToReviewCommand, value))
                    return;

                _loadMoreReportsToReviewCommand = value;
                OnPropertyChanged(nameof(LoadMoreReportsToReviewCommand));
            }
        }

        ICommand _showExpensesPendingToBeConfirmedCommand;
        public ICommand ShowExpensesPendingToBeConfirmedCommand
        {
            get { return _showExpensesPendingToBeConfirmedCommand; }
            set
            {
                if (Equals(_showExpensesPendingToBeConfirmedCommand, value))
                    return;

                _showExpensesPendingToBeConfirmedCommand = value;
                OnPropertyChanged(nameof(ShowExpensesPendingToBeConfirmedCommand));
            }
        }

        MenuItemReport _selectedReportData;
        /// <summary>
        /// Setting a non-null item opens that report. Selecting the item that is already held
        /// returns early, before navigation, so it does not navigate a second time.
        /// </summary>
        public MenuItemReport SelectedReportData
        {
            get { return _selectedReportData; }
            set
            {
                if (Equals(_selectedReportData, value))
                    return;

                _selectedReportData = value;
                OnPropertyChanged(nameof(SelectedReportData));

                if (_selectedReportData != null)
                    NavigateToReport(value.Report);
            }
        }

        BaseReport _selectedReportToReviewData;
        public BaseReport SelectedReportToReviewData
        {
            get { return _selectedReportToReviewData; }
            set
            {
                if (Equals(_selectedReportToReviewData, value))
                    return;

                _selectedReportToReviewData = value;
                OnPropertyChanged(nameof(SelectedReportToReviewData));

                // The placeholder at the end of the list is selectable in the UI but must not open
                // a report page.
                if (_selectedReportToReviewData != null && !_selectedReportToReviewData.IsFakeRefreshingItem)
                    NavigateToReport(value);
            }
        }

        private BaseReport _selectedApprovedReportData;
        public BaseReport SelectedApprovedReportData
        {
            get { return _selectedApprovedReportData; }
            set
            {
                if (Equals(_selectedApprovedReportData, value))
                    return;

                _selectedApprovedReportData = value;
                OnPropertyChanged(nameof(SelectedApprovedReportData));

                // Same placeholder guard as the review list, since the approved list also ends
                // with a fake item while more pages remain.
                if (_selectedApprovedReportData != null && !_selectedApprovedReportData.IsFakeRefreshingItem)
                    NavigateToReport(value);
            }
        }

        #endregion
        #region Constructors
        /// <summary>
        /// Builds empty collections first so the derived flags evaluate on non-null lists, then
        /// wires the commands, reads the profile and subscribes to synchronization events.
        /// Subscriptions comes last because its handlers call LoadReportsData, which needs the
        /// commands and _userProfile to be set.
        /// </summary>
        public SavedReportViewModel(
            IReportTracker reportTracker,
            IReportManager reportManager,
            IReportToReviewManager reportToReviewManager,
            IReportRepository reportRepository,
            IExpenseRepository expenseRepository,
            IMileageExpenseRepository mileageExpenseRepository,
            ISynchronizer synchronizer,
            IConnectivityManager connectivityManager,
            IProfileManager profileManager,
            IReportsToReviewTracker reportsToReviewTracker,
            IAdvanceManager advanceManager,
            IExpenseManager expenseManager
            ) : base(profileManager)
        {
            _reportRepository = reportRepository;
            _expenseRepository = expenseRepository;
            _mileageExpenseRepository = mileageExpenseRepository;
            _synchronizer = synchronizer;
            _connectivityManager = connectivityManager;
            _reportManager = reportManager;
            _reportToReviewManager = reportToReviewManager;
            _reportTracker = reportTracker;
            _reportsToReviewTracker = reportsToReviewTracker;
            _advanceManager = advanceManager;
            _expenseManager = expenseManager;

            MenuItemReportsData = new ObservableCollection<MenuItemReport>();
            ReportsToReviewData = new ObservableCollection<ReportToReview>();
            ApprovedReportData = new ObservableCollection<DTO.Report>();

            this.ChangeFilterCommand = new Command(ChangeFilter);

            ActiveMyReportsTab = true;
            ActiveToReviewTab = ActiveApprovedTab = false;

            NewReportCommand = new Command(this.NewReport);
            DeleteReportCommand = new Command(this.DeleteReport);
            CannotDeleteReportCommand = new Command(this.CannotDeleteReport);
            LoadMoreApprovedReportsCommand = new Command(this.LoadMoreApprovedReports);
            LoadMoreReportsToReviewCommand = new Command(this.LoadMoreReportsToReview);
            ShowExpensesPendingToBeConfirmedCommand = new Command(async s => await ShowExpensesPendingToBeConfirmed(s));


            // Must run before Subscriptions, because LoadReportsData reads
            // _userProfile.CanDeleteReport.
            _userProfile = ProfileManager.GetActiveProfile();

            Subscriptions();
        }

        #endregion

        /// <summary>
        /// The command parameter is converted with ToString and parsed as an integer, so both a
        /// boxed int and a string such as "2" select a filter. Non-numeric input is ignored. A
        /// numeric value outside the three cases still changes FilterSelected but leaves the tab
        /// flags as they were.
        /// </summary>
        private void ChangeFilter(object filterValue)
        {
			if (int.TryParse(filterValue.ToString(), out var value))
            {
				FilterSelected = (ReportsFilterEnum)value;
				switch (FilterSelected)
				{
                    default:
                        break;
					case ReportsFilterEnum.UserReports:
						ActiveMyReportsTab = true;
						ActiveToReviewTab = ActiveApprovedTab = false;
						break;
					case ReportsFilterEnum.ReviewReports:
						ActiveToReviewTab = true;
						ActiveApprovedTab = ActiveMyReportsTab = false;
						break;
					case ReportsFilterEnum.ApprovedReports:
						ActiveApprovedTab = true;
						ActiveToReviewTab = ActiveMyReportsTab = false;
						break;
				}
			}

        }

        #region Events
        /// <summary>
        /// Both subscriptions are made once in the constructor and are not removed in
        /// OnDisappearing, unlike the handlers attached in OnAppearing. They reload own reports
        /// when the report entity finishes synchronizing, or when a synchronization run for the
        /// "report" group finishes.
        /// </summary>
        private void Subscriptions()
        {
            SubscribeToEvent<EntitySynchronizationFinished>(msg =>
            {
                if (msg.EntityType == typeof(Data.Entities.Report))
                {
                    LoadReportsData();
                }
            });
            SubscribeToEvent<SynchronizationFinished>(msg =>
            {
                if (msg.Group != null && msg.Group == "report")
                {
                    LoadReportsData();
                }
            });
        }

        /// <summary>
        /// Returning true consumes the back press after asking navigation to return to the root
        /// page.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            base.Navigation.PushRootAsync();
            return true;
        }

        /// <summary>
        /// Picks the error text for a report that cannot be deleted. Missing permission takes
        /// priority over state. With permission, the four recovered states share one message,
        /// Rejected has its own, and every other state gets the in-review message. Example: a
        /// Rejected report with CanDeleteReport true shows the rejected-report text. A parameter
        /// that is not a MenuItemReport leaves the message empty.
        /// </summary>
        void CannotDeleteReport(object menuItemReport)
        {
            var message = string.Empty;
            if (!_userProfile.CanDeleteReport)
            {
                message = GetLiteral("SavedReportsPage_CannotDeleteReport");
            }
            else
            {

                if (menuItemReport is MenuItemReport itemReport)
                {
                    if (itemReport.Report.State == ReportStateEnum.Recovered ||
                        itemReport.Report.State == ReportStateEnum.RecoveredOnErp ||
                        itemReport.Report.State == ReportStateEnum.RejectedButRecoveredFromReport ||
                        itemReport.Report.State == ReportStateEnum.RejectedButRecoveredOnErp)
                    {
                        message = GetLiteral("ReportPage_Remove_RecoveredReport");
                    }
                    else if (itemReport.Report.State == ReportStateEnum.Rejected)
                    {
                        message = GetLiteral("ReportPage_Remove_RejectedReport");
                    }
                    else
                    {
                        message = message = GetLiteral("SavedReportsPage_CannotDeleteReportInReviewProcess");
                    }
                }
            }

            this.Toast(message, ToastNotificationType.Error);
        }
        /// <summary>
        /// Runs only after the user confirms in the dialog. Parameters that are not a
        /// MenuItemReport wrapping a DTO.Report change nothing beyond the EmptyReports
        /// notification.
        /// </summary>
        async void DeleteReport(object menuItemReport)
        {
            if (menuItemReport is MenuItemReport itemReport)
            {
                var confirmAction = await ShowNotification("",
                    GetLiteral("SavedReportsPage_ConfirmDelete"),
                    GetLiteral("SavedReportsPage_Accept"),
                    GetLiteral("SavedReportsPage_Cancel"));

                if (!confirmAction) return;

                // Clears ReportId on every expense and mileage linked to the report, deletes its
                // advances for the active profile, and then marks the report as removed.
                if (itemReport.Report is DTO.Report item)
                {
                    //Change related Expenses & Mileages if any
                    foreach (var expense in _expenseRepository.Select(x => x.ReportId == item.ReportIdentifier))
                    {
                        //Remove ReportId from expense
                        expense.ReportId = null;
                        // Each update runs inside a context from CreateNoSynchronizationContext
                        // that is disposed right after that single Update call.
                        using (var syncContext = _synchronizer.CreateNoSynchronizationContext())
                        {
                            _expenseRepository.Update(expense);
                        }
                    }

                    foreach (var expense in _mileageExpenseRepository.Select(x => x.ReportId == item.ReportIdentifier))
                    {
                        //Remove ReportId from mileage
                        expense.ReportId = null;
                        using (var syncContext = _synchronizer.CreateNoSynchronizationContext())
                        {
                            _mileageExpenseRepository.Update(expense);
                        }
                    }

                    //Remove advances related with the report
                    _advanceManager.DeleteAdvanceFromReport(_userProfile.IdProfile, item.ReportIdentifier);

                    // The report row is kept and flagged rather than deleted. This update runs
                    // outside any no-synchronization context, unlike the expense and mileage
                    // updates above.
                    item.IsRemoved = true;
                    _reportRepository.Update(item);

                    // Removing from the bound collection updates the list view, but EmptyReports
                    // is computed, so it is notified explicitly below.
                    MenuItemReportsData.Remove(itemReport);
                }
                OnPropertyChanged(nameof(EmptyReports));
            }
        }

        /// <summary>
        /// Requests the next approved page when online, no request is pending, more pages are
        /// expected and a profile is active. The result arrives through EndGettingApprovedReports,
        /// which reloads the list and clears the loading guard.
        /// </summary>
        async void LoadMoreApprovedReports()
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                this.Toast(GetLiteral("CommonResources_CheckNetwork"));
                return;
            }
            var profile = ProfileManager.GetActiveProfile();
            if (!_isLoadingMoreApprovedReports && _thereAreMoreApprovedReportsToDownload && profile != null)
            {
                _isLoadingMoreApprovedReports = true;
                _pageApprovedReport++;
                await _reportManager.CheckApprovedReports(_pageApprovedReport);
            }
        }

        /// <summary>
        /// Same guards as the approved list, but no page number is passed. The manager call is made
        /// without a mode, and the only handler that clears _isLoadingMoreReportsToReview is
        /// EndGettingOlderReportsToReview.
        /// </summary>
        async void LoadMoreReportsToReview()
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                this.Toast(GetLiteral("CommonResources_CheckNetwork"));
                return;
            }
            var profile = ProfileManager.GetActiveProfile();
            if (!_isLoadingMoreReportsToReview && _thereAreMoreReportsToReviewToDownload && profile != null)
            {
                _isLoadingMoreReportsToReview = true;
                await _reportToReviewManager.CheckReportsToReview();
            }
        }

        private async void NewReport()
        {
            await Navigation.PushAsync<NewReportViewModel>();
        }
		
        /// <summary>
        /// The parameter is a ';'-separated string of expense external ids. Ids that resolve to an
        /// expense are shown on the informative list page.
        /// </summary>
        private async Task ShowExpensesPendingToBeConfirmed(object expensesIdsList)
        {
            var listOfExpenses = GetExpensesFromExternalIdsList(expensesIdsList.ToString());

            var parameters = new InformativeExpenseListParameters
            {
                ExpensesList = new ObservableCollection<Expense>(listOfExpenses)
            };

            await Navigation.PushAsync<InformativeExpenseListViewModel, InformativeExpenseListParameters>(parameters);
        }

        /// <summary>
        /// Rebuilds the own-reports list from the manager for the active user and chooses a delete
        /// command per report. Example: with CanDeleteReport true, a Rejected report under
        /// DeleteReportsMode.Disable fails CanRemoveWithDeleteReportMode and gets
        /// CannotDeleteReportCommand, while an Enabled report gets DeleteReportCommand.
        /// </summary>
        void LoadReportsData()
        {
            var userId = ProfileManager.GetActiveUserId();
            var reports = _reportManager.GetReports(userId);

            var resultData = new ObservableCollection<MenuItemReport>();

            foreach (var report in reports)
            {
                if (report.State == ReportStateEnum.Reviewing ||
                    report.State == ReportStateEnum.ReviewingSent ||
                    report.State == ReportStateEnum.ReviewingFailed)
                {
                    // Overwrites Name on the report object returned by the manager, so every
                    // report in a reviewing state shows the same localized label.
                    report.Name = GetLiteral("NewReportPage_ReviewReport");
                }
                if (_userProfile.CanDeleteReport)
                {
                    if (report.State == ReportStateEnum.Enabled ||
                        report.State == ReportStateEnum.Rejected ||
                        report.State == ReportStateEnum.Reviewing)
                    {
                        if (CanRemoveWithDeleteReportMode(report))
                        {
                            resultData.Add(new MenuItemReport
                            {
                                Report = report,
                                DeleteReportCommand = DeleteReportCommand
                            });
                            // Skips the fallback add below, so each report is added exactly once.
                            continue;
                        }
                    }
                }
                resultData.Add(new MenuItemReport
                {
                    Report = report,
                    DeleteReportCommand = CannotDeleteReportCommand
                });
            }

            // Wrapping the result in a new collection gives the setter a new reference, so its
            // notifications always fire.
            MenuItemReportsData = new ObservableCollection<MenuItemReport>(resultData);


            UpdateOnPropertyChange();

            IsFirstTime = false;

            // Runs after every own-list reload, so an active tab whose list has become empty falls
            // back to the user's own reports.
            ChangeFilterIfNeeded();

        }

        /// <summary>
        /// Rebuilds the review list. It returns early only when neither an active nor a logged-in
        /// profile exists.
        /// </summary>
        void LoadReportsToReviewData()
        {
            var profile = ProfileManager.GetActiveProfile();
            var logedProfile = ProfileManager.GetLogedProfile();

            if (profile == null && logedProfile == null)
            {
                return;
            }

            var reports = _reportToReviewManager.GetReportToReview();

            var resultData = new ObservableCollection<ReportToReview>();

            foreach (var report in reports)
            {
                resultData.Add(report);
            }

            // Appends the placeholder only when real items exist and more pages are expected.
            // Example: three reports and the flag still true give four entries.
            if (_thereAreMoreReportsToReviewToDownload && resultData.Any())
            {
                resultData.Add(new ReportToReview
                {
                    IsFakeRefreshingItem = true
                });
            }

            ReportsToReviewData = new ObservableCollection<ReportToReview>(resultData);

            // When the session is a delegation and the logged-in user has the active profile as an
            // Approver delegate, the review tab stays hidden even when reports exist.
            if (ProfileManager.IsDelegation()
                && logedProfile.UsersToDelegate != null
                && logedProfile.UsersToDelegate.Any(x => x.UserId == profile.Id && x.DelegationType == DelegationTypeEnum.Approver))
            {
                ShowReportsToReviewTab = false;
            }
            else
            {
                ShowReportsToReviewTab = !EmptyReportsToReview;
            }

            UpdateOnPropertyChange();

        }

        /// <summary>
        /// Rebuilds the approved list for the active user, adding the same trailing placeholder as
        /// the review list when it applies.
        /// </summary>
        void LoadApprovedReportsData()
        {
            var userId = ProfileManager.GetActiveUserId();
            var reports = _reportManager.GetApprovedReports(userId);


            var resultData = new ObservableCollection<DTO.Report>();

            foreach (var report in reports)
            {
                resultData.Add(report);
            }

            if (_thereAreMoreApprovedReportsToDownload && resultData.Any())
            {
                resultData.Add(new DTO.Report
                {
                    IsFakeRefreshingItem = true
                });
            }

            ApprovedReportData = new ObservableCollection<DTO.Report>(resultData);

            UpdateOnPropertyChange();
        }
        
        /// <summary>
        /// Raises notifications for every computed flag, so bindings refresh even when a collection
        /// setter returned early.
        /// </summary>
        void UpdateOnPropertyChange()
        {
            OnPropertyChanged(nameof(EmptyReports));
            OnPropertyChanged(nameof(EmptyReportsToReview));
            OnPropertyChanged(nameof(ShowReportsToReviewTab));
            OnPropertyChanged(nameof(HaveApprovedReports));
            OnPropertyChanged(nameof(HaveOnlyOwnReports));
            OnPropertyChanged(nameof(ShowLists));
        }

        /// <summary>
        /// Called only from LoadReportsData. Example: with the Approved filter active and the
        /// approved list empty, the filter and tabs switch back to UserReports.
        /// </summary>
        void ChangeFilterIfNeeded()
        {
            if ((FilterSelected == ReportsFilterEnum.ApprovedReports && !HaveApprovedReports)
            || (FilterSelected == ReportsFilterEnum.ReviewReports && EmptyReportsToReview))
            {
                FilterSelected = ReportsFilterEnum.UserReports;
                ActiveMyReportsTab = true;
                ActiveToReviewTab = ActiveApprovedTab = false;
            }
        }

        /// <summary>
        /// Each activation resets the page to the own-reports tab, whatever tab was active before.
        /// </summary>
        public override void OnActivated()
        {
            FilterSelected = ReportsFilterEnum.UserReports;
            ActiveMyReportsTab = true;
            ActiveToReviewTab = ActiveApprovedTab = false;
        }

        #endregion

        /// <summary>
        /// Attaches the manager handlers and the MessagingCenter subscriptions, resumes both
        /// trackers and then loads all three lists from the managers. Returning from background
        /// resumes the trackers again. Every subscription and handler added here is removed in
        /// OnDisappearing.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<PreconditionFailedCreatingReport>(this, "CannotCreateReport", (arg) =>
            {
                LoadReportsData();
            });
            MessagingCenter.Subscribe<object>(this, "ComeBackFromBackground", (arg) =>
            {
                _reportTracker.Resume();
                _reportsToReviewTracker.Resume();
            });

            _reportToReviewManager.EndGettingOlderReportsToReview += EndGettingOlderReportsToReview;
            _reportToReviewManager.EndGettingNewerReportsToReview += EndGettingNewerReportsToReview;
            _reportToReviewManager.RefreshReportToReview += RefreshReportToReview;
			_reportManager.EndGettingApprovedReports += EndGettingApprovedReports;
            
            _reportTracker.Resume();
            _reportsToReviewTracker.Resume();
            LoadReportsData();
            LoadReportsToReviewData();
            LoadApprovedReportsData();
        }

        /// <summary>
        /// Mirrors OnAppearing. The handlers are detached so a hidden page ignores manager events,
        /// and the trackers are paused. The constructor's synchronization subscriptions stay in
        /// place.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<object>(this, "ComeBackFromBackground");
            MessagingCenter.Unsubscribe<PreconditionFailedCreatingReport>(this, "CannotCreateReport");

            _reportToReviewManager.EndGettingOlderReportsToReview -= EndGettingOlderReportsToReview;
            _reportToReviewManager.EndGettingNewerReportsToReview -= EndGettingNewerReportsToReview;
            _reportToReviewManager.RefreshReportToReview -= RefreshReportToReview;
			_reportManager.EndGettingApprovedReports -= EndGettingApprovedReports;

            _reportTracker.Pause();
            _reportsToReviewTracker.Pause();
        }

        #region Commands

        /// <summary>
        /// The getter builds a new Command on every read. When online it pulls the expense group,
        /// the reports and the advances. Only the report pull has a callback, and that callback
        /// clears IsRefreshing and reloads own reports.
        /// </summary>
        public ICommand RefreshCommand => new Command(a =>
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                this.Toast(GetLiteral("CommonResources_CheckNetwork"));
                IsRefreshing = false;
                return;
            }
            _synchronizer.SynchronizeAll("expense");
            _synchronizer.Synchronize<Data.Entities.Report>(msg =>
            {
                IsRefreshing = false;
                LoadReportsData();
            }, SynchronizationDirection.Pull);
            _synchronizer.Synchronize<Data.Entities.Advance>(null, SynchronizationDirection.Pull);
        });

        /// <summary>
        /// Always asks for the first approved page. IsRefreshingApproverReports is cleared later in
        /// EndGettingApprovedReports.
        /// </summary>
        public ICommand RefreshApprovedReportsCommand => new Command(async a =>
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                this.Toast(GetLiteral("CommonResources_CheckNetwork"));
                IsRefreshingApproverReports = false;
                return;
            }
            await _reportManager.CheckApprovedReports(1);
        });

        /// <summary>
        /// Requests newer reports to review. EndGettingNewerReportsToReview clears
        /// IsRefreshingReportsToReview when the request completes.
        /// </summary>
        public ICommand RefreshReportsToReviewCommand => new Command(async a =>
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                this.Toast(GetLiteral("CommonResources_CheckNetwork"));
                IsRefreshingReportsToReview = false;
                return;
            }
            
            await _reportToReviewManager.CheckReportsToReview(ReportsToReviewModeEnum.New);
        });

        void RefreshReportToReview()
        {
            LoadReportsToReviewData();
        }

        /// <summary>
        /// A null change flag counts as no change, and a null more-pages flag counts as more
        /// remaining. Example: (true, false) first reloads the list, which appends the placeholder
        /// because the paging flag is still true, then clears the flag and removes that
        /// placeholder.
        /// </summary>
        void EndGettingOlderReportsToReview(bool? areThereChangesInDatabase, bool? areThereMoreReportsToReviewToDownload)
        {
            if (areThereChangesInDatabase ?? false)
            {
                LoadReportsToReviewData();
            }

            if (!(areThereMoreReportsToReviewToDownload ?? true))
            {
                _thereAreMoreReportsToReviewToDownload = false;
                // FirstOrDefault yields null when no placeholder exists, and Collection.Remove
                // then returns false without throwing.
                var reportToReviewViewModelToRemove = ReportsToReviewData.FirstOrDefault(x => x.IsFakeRefreshingItem);
                ReportsToReviewData.Remove(reportToReviewViewModelToRemove);
            }

            _isLoadingMoreReportsToReview = false;

        }

        /// <summary>
        /// Reloads only when the manager reports database changes, but always ends the
        /// pull-to-refresh indicator.
        /// </summary>
        void EndGettingNewerReportsToReview(bool? areThereChangesInDatabase)
        {
            if (areThereChangesInDatabase ?? false)
            {
                LoadReportsToReviewData();
            }

            IsRefreshingReportsToReview = false;

        }

		/// <summary>
		/// Reloads the own-reports list as well as the approved list, since both read reports from
		/// the same manager. A null more-pages flag keeps paging enabled. Both the refresh and
		/// load-more guards are cleared at the end.
		/// </summary>
		void EndGettingApprovedReports(bool? areThereChangesInDatabase, bool? areThereMoreReportsAprovedToDownload)
        {
            if (areThereChangesInDatabase ?? false)
            {
                LoadReportsData();
                LoadApprovedReportsData();
            }

            if (!(areThereMoreReportsAprovedToDownload ?? true))
            {
                _thereAreMoreApprovedReportsToDownload = false;
                var dtoReportOnload = ApprovedReportData.FirstOrDefault(x => x.IsFakeRefreshingItem);
                ApprovedReportData.Remove(dtoReportOnload);
            }

		    IsRefreshingApproverReports = false;
			_isLoadingMoreApprovedReports = false;
        }

        #endregion
        /// <summary>
        /// Returns false only when the report is in one of four rejected or recovered states and
        /// the active profile's DeleteReportsMode is Disable. A null report returns true.
        /// LoadReportsData calls it only for Enabled, Rejected and Reviewing reports, so among
        /// those four states only Rejected can reach this check from there.
        /// </summary>
        private bool CanRemoveWithDeleteReportMode(DTO.Report report)
        {
            if (report != null)
            {
                if ((report.State == ReportStateEnum.Rejected ||
                     report.State == ReportStateEnum.Recovered ||
                     report.State == ReportStateEnum.RecoveredOnErp ||
                     report.State == ReportStateEnum.RejectedButRecoveredFromReport) &&
                    (ProfileManager.GetActiveProfile().DeleteReportsMode == DeleteReportsMode.Disable))
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// DTO.Report opens the approved page when its state is Approved and the report page
        /// otherwise. ReportToReview opens the review page. Any other BaseReport type does not
        /// navigate.
        /// </summary>
        private async void NavigateToReport(BaseReport report)
        {
            var reportParameters = new NavigationParameters.ReportParameters
            {
                BaseReport = report
            };

            if (report is DTO.Report)
            {
                if (report.State == ReportStateEnum.Approved)
                {
                    await Navigation.PushAsync<ApprovedReportViewModel, NavigationParameters.ReportParameters>(reportParameters);
                }
                else
                {
                    await Navigation.PushAsync<ReportViewModel, NavigationParameters.ReportParameters>(reportParameters);
                }
            }

            if (report is ReportToReview)
            {
                await Navigation.PushAsync<ReportToReviewViewModel, NavigationParameters.ReportParameters>(reportParameters);
            }
        }
        /// <summary>
        /// Returns an empty list for null or whitespace input. Otherwise it splits on ';' and looks
        /// up each id, skipping ids with no matching expense. Example: "a1;b2" where only b2 exists
        /// returns one expense.
        /// </summary>
        private List<Expense> GetExpensesFromExternalIdsList(string expenseExternalIds)
        {
            var result = new List<Expense>();
            if (!string.IsNullOrWhiteSpace(expenseExternalIds))
            {
                var expensesExternalIds = expenseExternalIds.Split(';').ToList();
                foreach (var externalId in expensesExternalIds)
                {
                    var expense = _expenseManager.GetExpenseByExternalId(externalId);
                    if (expense != null)
                    {
                        result.Add(expense);
                    }
                }
            }
            return result;
        }
    }
}
