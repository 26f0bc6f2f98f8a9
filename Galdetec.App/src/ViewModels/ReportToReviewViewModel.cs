/*
 * Backs the page where a reviewer inspects another user's expense report and approves or rejects
 * it. Initialize takes the report from the navigation parameters and looks up its advances.
 * OnAppearing reloads the stored report, its expenses, mileages and alerts, and subscribes to the
 * review manager's end-of-fetch event; OnDisappearing unsubscribes. Approve and reject both mark
 * the report Creating locally, pop the page and call the report service. On success they delete
 * the report and its advances, expenses and mileages from local storage; on failure they restore
 * the previous state. Tapping a listed item opens the mileage, per diem or expense page that
 * matches it.
 */
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.ViewModels.PerDiem;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ExpenseTypeEnum = Galdetec.App.DTO.Enum.ExpenseTypeEnum;

namespace Galdetec.App.ViewModels
{
    public class ReportToReviewViewModel : GaldetecBaseViewModel, IParametizableViewModel<ReportParameters>
    {
        private readonly ISynchronizer _synchronizer;
        private readonly IReportService _reportService;
        private readonly IReportToReviewRepository _reportToReviewRepository;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IMileageExpenseRepository _mileageExpenseRepository;
        private readonly IAlertRepository _alertRepository;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IReportToReviewManager _reportToReviewManager;
        private readonly ICategoryManager _categoryManager;
        private readonly IAdvanceManager _advanceManager;
        private readonly IPaymentTypeManager _paymentTypeManager;
        private readonly ITrackEventManager _trackEventManager;
        private readonly IExpenseManager _expenseManager;
        private readonly IMileageManager _mileageManager;

        /// <summary>
        /// Read once in the constructor from the active profile. Its IdProfile filters every
        /// repository lookup and delete here, and it is dereferenced without a null check in the
        /// load and delete paths.
        /// </summary>
        protected Profile _userProfile;

        #region Properties

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value) return;
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        private BaseReport _baseReportData;
        public BaseReport BaseReportData
        {
            get => _baseReportData;
            set
            {
                if (Equals(_baseReportData, value)) return;
                _baseReportData = value;
                OnPropertyChanged(nameof(BaseReportData));
            }
        }

        /// <summary>
        /// Several read-only properties are computed from this report: EmptyItemExpenses,
        /// IsClockVisible, ShowArrow, TotalReportAmount and IsRecovered. The setter raises change
        /// notifications for each of them so their bindings refresh when the report object is
        /// replaced.
        /// </summary>
        private ReportToReview _reportToReviewData;
        public ReportToReview ReportToReviewData
        {
            get => _reportToReviewData;
            set
            {
                if (Equals(_reportToReviewData, value)) return;
                _reportToReviewData = value;
                OnPropertyChanged(nameof(EmptyItemExpenses));
                OnPropertyChanged(nameof(IsClockVisible));
                OnPropertyChanged(nameof(ShowArrow));
                OnPropertyChanged(nameof(TotalReportAmount));
                OnPropertyChanged(nameof(IsRecovered));
                OnPropertyChanged(nameof(ReportToReviewData));
            }
        }

        private ObservableCollection<MenuItemSummarizedExpense> _menuItemExpenseData;
        public ObservableCollection<MenuItemSummarizedExpense> MenuItemExpenseData
        {
            get => _menuItemExpenseData;
            set
            {
                // The setter also raises EmptyItemExpenses. Replacing the collection notifies
                // bindings, but Add and Remove on the same collection do not run this setter, so
                // callers that mutate it in place raise that notification themselves.
                if (Equals(MenuItemExpenseData, value)) return;
                _menuItemExpenseData = value;
                OnPropertyChanged(nameof(EmptyItemExpenses));
                OnPropertyChanged(nameof(MenuItemExpenseData));
            }
        }

        private bool _hasAdvance;
        public bool HasAdvance
        {
            get => _hasAdvance;
            set
            {
                if (_hasAdvance == value) return;
                _hasAdvance = value;
                OnPropertyChanged(nameof(ShowArrow));
                OnPropertyChanged(nameof(HasAdvance));
            }
        }

        /// <summary>
        /// True when there is no report, no collection, or an empty collection. Because the
        /// constructor assigns an empty collection, this reads true until the first expense load
        /// fills it.
        /// </summary>
        public bool EmptyItemExpenses => ReportToReviewData == null || MenuItemExpenseData == null || !MenuItemExpenseData.Any();

        private MenuItemSummarizedExpense _selectedMenuItemExpenseData;

        /// <summary>
        /// Assigning a non-null item opens that item's expense through NavigateToExpense; assigning
        /// null only clears the selection. A pending expense resets SelectedExpenseData, not this
        /// property, so this selection stays set after the toast.
        /// </summary>
        public MenuItemSummarizedExpense SelectedMenuItemExpenseData
        {
            get => _selectedMenuItemExpenseData;
            set
            {
                if (Equals(_selectedMenuItemExpenseData, value)) return;

                _selectedMenuItemExpenseData = value;
                OnPropertyChanged(nameof(SelectedMenuItemExpenseData));

                if (_selectedMenuItemExpenseData != null)
                    NavigateToExpense(value.SummarizedExpense);
            }
        }

        private SummarizedExpense _selectedExpenseData;

        /// <summary>
        /// Same navigate-on-select behaviour, but for a bare SummarizedExpense. NavigateToExpense
        /// sets this back to null for pending expenses, which re-enters the setter and stops at the
        /// null check.
        /// </summary>
        public SummarizedExpense SelectedExpenseData
        {
            get => _selectedExpenseData;
            set
            {
                if (Equals(_selectedExpenseData, value)) return;

                _selectedExpenseData = value;
                OnPropertyChanged(nameof(SelectedExpenseData));

                if (_selectedExpenseData != null)
                    NavigateToExpense(value);
            }
        }

        /// <summary>
        /// A scratch list rebuilt on every alert load and then published through
        /// NotificationAreaElement.
        /// </summary>
        private List<NotificationAreaElement> _notificationAreaElements;

        private List<NotificationAreaElement> _notificationAreaElement;
        public List<NotificationAreaElement> NotificationAreaElement
        {
            get => _notificationAreaElement;
            set
            {
                // Equals compares list references here. LoadReportToReviewAlerts always assigns a
                // freshly created list, so this setter always raises on a reload.
                if (Equals(NotificationAreaElement, value)) return;
                _notificationAreaElement = value;
                OnPropertyChanged(nameof(NotificationAreaElement));
            }
        }

        private bool _reportCommentVisibility;
        public bool ReportCommentVisibility
        {
            get => _reportCommentVisibility;
            set
            {
                if (_reportCommentVisibility == value) return;
                _reportCommentVisibility = value;
                OnPropertyChanged(nameof(ReportCommentVisibility));
            }
        }

        private string _cc;
        /// <summary>
        /// Comma-separated copy-to addresses. The approve and reject requests split this on ','
        /// without trimming, so "a,b" becomes ["a", "b"] and "a, b" becomes ["a", " b"]. A null or
        /// empty value becomes an empty list.
        /// </summary>
        public string CC
        {
            get => _cc;
            set
            {
                if (string.Equals(_cc, value, StringComparison.Ordinal)) return;
                _cc = value;
                OnPropertyChanged(nameof(CC));
            }
        }

        private string _comments;
        public string Comments
        {
            get => _comments;
            set
            {
                if (string.Equals(_comments, value, StringComparison.Ordinal)) return;
                _comments = value;
                OnPropertyChanged(nameof(Comments));
            }
        }

        public bool IsClockVisible
        {
            get
            {
                if (ReportToReviewData != null)
                    return ReportToReviewData.ShowClock;
                return false;
            }
        }

        /// <summary>
        /// Shows the report's preformatted amount string, or the literal "0.00" until a report is
        /// set.
        /// </summary>
        public string TotalReportAmount
        {
            get
            {
                if (ReportToReviewData == null)
                    return "0.00";

                return ReportToReviewData.AmmountStr;
            }
        }

        /// <summary>
        /// Fixed at false: it has no setter and nothing in this class assigns it.
        /// </summary>
        public bool CanRecoverReport { get; } = false;

        public bool IsRecovered
        {
            get
            {
                if (ReportToReviewData != null)
                    return ReportToReviewData.State == ReportStateEnum.Recovered;
                else
                    return false;
            }
        }

        /// <summary>
        /// The advance-summary arrow shows only when the report has advances and the clock is
        /// hidden. For example, HasAdvance true with ShowClock true hides it.
        /// NavigateToAdvanceResume applies the same test.
        /// </summary>
        public bool ShowArrow => HasAdvance && !IsClockVisible;

        private ICommand _showReportDetailCommand;
        public ICommand ShowReportDetailCommand
        {
            get => _showReportDetailCommand;
            set
            {
                if (Equals(_showReportDetailCommand, value)) return;
                _showReportDetailCommand = value;
                OnPropertyChanged(nameof(ShowReportDetailCommand));
            }
        }

        private ICommand _approveReportCommand;

        public ICommand ApproveReportCommand
        {
            get => _approveReportCommand;
            set
            {
                if (Equals(_approveReportCommand, value)) return;
                _approveReportCommand = value;
                OnPropertyChanged(nameof(ApproveReportCommand));
            }
        }

        private ICommand _rejectReportCommand;

        public ICommand RejectReportCommand
        {
            get => _rejectReportCommand;
            set
            {
                if (Equals(_rejectReportCommand, value)) return;
                _rejectReportCommand = value;
                OnPropertyChanged(nameof(RejectReportCommand));
            }
        }

        private ICommand _navigateToAdvanceResumeCommand;

        public ICommand NavigateToAdvanceResumeCommand
        {
            get => _navigateToAdvanceResumeCommand;
            set
            {
                if (Equals(_navigateToAdvanceResumeCommand, value)) return;
                _navigateToAdvanceResumeCommand = value;
                OnPropertyChanged(nameof(NavigateToAdvanceResumeCommand));
            }
        }

        private ICommand _showApproveReportCommand;
        public ICommand ShowApproveReportCommand
        {
            get => _showApproveReportCommand;
            set
            {
                if (Equals(_showApproveReportCommand, value)) return;
                _showApproveReportCommand = value;
                OnPropertyChanged(nameof(ShowApproveReportCommand));
            }
        }

        private ICommand _showRejectReportCommand;
        public ICommand ShowRejectReportCommand
        {
            get => _showRejectReportCommand;
            set
            {
                if (Equals(_showRejectReportCommand, value)) return;
                _showRejectReportCommand = value;
                OnPropertyChanged(nameof(ShowRejectReportCommand));
            }
        }

        private ICommand _removeExpenseCommand;
        public ICommand RemoveExpenseCommand
        {
            get => _removeExpenseCommand;
            set
            {
                if (Equals(_removeExpenseCommand, value)) return;
                _removeExpenseCommand = value;
                OnPropertyChanged(nameof(RemoveExpenseCommand));
            }
        }

        /// <summary>
        /// The getter builds a new Command on every read. When offline, it shows a toast and stops
        /// the spinner at once. When online, it asks the manager to check reports to review; the
        /// spinner is stopped later in EndGettingReportsToReview, which only runs while the handler
        /// is subscribed between OnAppearing and OnDisappearing.
        /// </summary>
        public ICommand RefreshCommand
        {
            get => new Xamarin.Forms.Command((a) =>
            {
                if (!_connectivityManager.IsNetworkAvailable)
                {
                    Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                    IsRefreshing = false;
                }
                else
                    _reportToReviewManager.CheckReportsToReview(ReportsToReviewModeEnum.Initial, false);
            });
        }

        #endregion Properties

        public ReportToReviewViewModel(ISynchronizer synchronizer,
            IReportToReviewRepository reportToReviewRepository,
            IExpenseRepository expenseRepository,
            IMileageExpenseRepository mileageExpenseRepository,
            IReportService reportService,
            IConnectivityManager connectivityManager,
            IAlertRepository alertRepository,
            IReportToReviewManager reportToReviewManager,
            IProfileManager profileManager,
            ICategoryManager categoryManager,
            IAdvanceManager advanceManager,
            IPaymentTypeManager paymentTypeManager,
            ITrackEventManager trackEventManager,
            IExpenseManager expenseManager,
            IMileageManager mileageManager) : base(profileManager)
        {
            _synchronizer = synchronizer;
            _reportService = reportService;
            _reportToReviewRepository = reportToReviewRepository;
            _expenseRepository = expenseRepository;
            _mileageExpenseRepository = mileageExpenseRepository;
            _alertRepository = alertRepository;
            _connectivityManager = connectivityManager;
            _reportToReviewManager = reportToReviewManager;
            _categoryManager = categoryManager;
            _advanceManager = advanceManager;
            _paymentTypeManager = paymentTypeManager;
            _trackEventManager = trackEventManager;
            _expenseManager = expenseManager;
            _mileageManager = mileageManager;

            // The profile is captured once, so this view model keeps the profile that was active
            // when it was created.
            _userProfile = ProfileManager.GetActiveProfile();

            ApproveReportCommand = new Command(ApproveReport);
            RejectReportCommand = new Command(RejectReport);
            NavigateToAdvanceResumeCommand = new Command(NavigateToAdvanceResume);
            ShowApproveReportCommand = new Command(ShowApproveReport);
            ShowRejectReportCommand = new Command(ShowRejectReport);
            RemoveExpenseCommand = new Command(RemoveExpense);
            ShowReportDetailCommand = new Command(NavigateToShowReportDetail);

            // Starts with an empty list so EmptyItemExpenses and the Validate checks have a
            // collection before the first load.
            MenuItemExpenseData = new ObservableCollection<MenuItemSummarizedExpense>();

            // Stays true until LoadReportToReviewExpenses finishes its first run.
            IsFirstTime = true;
        }

        private async void NavigateToShowReportDetail()
        {
            // A report with pending local changes cannot open its detail page. Instead it shows a
            // toast and re-reads the stored report by RepositoryId, so the page shows the latest
            // stored copy; the assignment takes whatever FirstOrDefault returns.
            if (ReportToReviewData.SyncState != SynchronizationState.None)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ReportNotSynchronized"));

                ReportToReviewData = _reportToReviewRepository.FirstOrDefault(x => x.RepositoryId == ReportToReviewData.RepositoryId);

                return;
            }

            await Navigation.PushAsync<ReportDetailViewModel, EditReportParameters>(EditReportParametersBuilder(ReportToReviewData));
        }

        /// <summary>
        /// Builds read-only detail parameters. The Report carries only the name and the local and
        /// external ids, IsEditable is false, and OwnerUserId is the report author rather than the
        /// reviewer.
        /// </summary>
        private EditReportParameters EditReportParametersBuilder(ReportToReview toReview)
        {
            return new EditReportParameters
            {
                Report = new Report
                {
                    Name = toReview.Name,
                    RepositoryId = toReview.RepositoryId,
                    ExternalId = toReview.ExternalId,
                },
                WorkflowToReview = toReview.WorkflowName,
                IsEditable = false,
                OwnerUserId = toReview.UserId
            };
        }

        /// <summary>
        /// Records the page-level approve event, then opens either the signature-required modal or
        /// the plain approval modal. ApproveReport repeats the signature check before it sends
        /// anything.
        /// </summary>
        private void ShowApproveReport()
        {
            _trackEventManager.TrackEvent("App - Report - Review - Approve (Page)", null);

            if (ReviewerDigitalSignatureRequired())
            {
                ModalType = FloatingModalTypeEnum.ReviewerDigitalSignatureRequired;
            }
            else
            {
                ModalType = FloatingModalTypeEnum.ApprovalReport;
            }
        }

        private void ShowRejectReport()
        {
            _trackEventManager.TrackEvent("App - Report - Review - Reject (Page)", null);

            ModalType = FloatingModalTypeEnum.RejectReport;
        }

        /// <summary>
        /// Acts only on a MenuItemSummarizedExpense, only when a report is loaded that allows
        /// deletion, and only after the user confirms. The expense is detached from the report
        /// rather than deleted: its ReportId is cleared and the row is updated in the repository
        /// that matches its concrete type.
        /// </summary>
        private async void RemoveExpense(object objectToDelete)
        {
            if (objectToDelete is MenuItemSummarizedExpense menuItemExpenseToDelete && ReportToReviewData != null && ReportToReviewData.CanDelete)
            {
                if (await ShowNotification("", LiteralsHelper.GetLiteral("ReportPage_Remove_Expense"), LiteralsHelper.GetLiteral("SavedExpensesPage_Accept"), LiteralsHelper.GetLiteral("SavedExpensesPage_Cancel")))
                {
                    var expense = menuItemExpenseToDelete.SummarizedExpense;

                    expense.ReportId = null;

                    if (expense is Expense expenseToBeDeleted)
                        _expenseRepository.Update(expenseToBeDeleted);
                    if (expense is Mileage mileageToBeDeleted)
                        _mileageExpenseRepository.Update(mileageToBeDeleted);

                    // The in-place Remove updates the list view, but the collection setter does
                    // not run, so EmptyItemExpenses is raised explicitly below.
                    MenuItemExpenseData.Remove(menuItemExpenseToDelete);

                    // The clock flag is recomputed from the manager only when the report's create
                    // or update has not failed; in those failed states the current ShowClock value
                    // is kept.
                    if (ReportToReviewData != null && ReportToReviewData.SyncState != SynchronizationState.CreateFailed && ReportToReviewData.SyncState != SynchronizationState.UpdateFailed)
                    {
                        var toReview = _reportToReviewManager.ShowClockReport(ReportToReviewData.ReportIdentifier);
                        ReportToReviewData.ShowClock = toReview.ShowClock;
                    }

                    // ShowClock was set directly on the report object, not through the
                    // ReportToReviewData setter, so IsClockVisible must be raised here to refresh
                    // its binding.
                    OnPropertyChanged(nameof(EmptyItemExpenses));
                    OnPropertyChanged(nameof(IsClockVisible));
                }
            }
        }

        /// <summary>
        /// Only a ReportToReview is accepted; any other BaseReport leaves the view model empty.
        /// FindReportAdvances runs after ReportToReviewData is set because it reads the report's
        /// ExternalId.
        /// </summary>
        public void Initialize(ReportParameters parameters)
        {
            if (parameters.BaseReport is ReportToReview toReview)
            {
                BaseReportData = parameters.BaseReport;
                ReportToReviewData = toReview;
                FindReportAdvances();
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Expenses load first because that step may replace ReportToReviewData with the stored
            // copy, and the alert query then uses that copy's RepositoryId.
            LoadReportToReviewExpenses();
            LoadReportToReviewAlerts();
            // Subscribing on each appearance and unsubscribing in OnDisappearing keeps exactly one
            // handler attached. A second += without the matching -= would run the handler twice
            // per event.
            _reportToReviewManager.EndGettingReportsToReview += EndGettingReportsToReview;
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _reportToReviewManager.EndGettingReportsToReview -= EndGettingReportsToReview;
        }

        private void FindReportAdvances()
        {
            // HasAdvance becomes true when the advance manager returns at least one advance for
            // this profile and the report's ExternalId. Without a profile or a report it keeps its
            // current value.
            if (_userProfile != null && ReportToReviewData != null)
                HasAdvance = _advanceManager.GetAdvancesByReportId(_userProfile.IdProfile, ReportToReviewData.ExternalId, false, true).Any();
        }

        /// <summary>
        /// The lists are reloaded only when the manager reports database changes (true). Null and
        /// false skip the reload, but the spinner is cleared in every case.
        /// </summary>
        private void EndGettingReportsToReview(bool? areThereChangesInDatabase)
        {
            if (areThereChangesInDatabase == true)
            {
                LoadReportToReviewExpenses();
                LoadReportToReviewAlerts();
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// Pending expenses cannot be opened: the method clears SelectedExpenseData, shows a toast
        /// and returns. Otherwise the edit and remove permissions, external validation, owner and
        /// report id come from the current report.
        /// </summary>
        public async void NavigateToExpense(SummarizedExpense expense)
        {
            if (expense.State == ExpenseStateEnum.Pending)
            {
                SelectedExpenseData = null;
                Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_ExpensePendingMessage"));
                return;
            }

            // Undoing a reconciliation is never offered from the review flow.
            var navigationParameters = new ExpenseParameters
            {
                RepositoryId = expense.Id,
                IsReview = true,
                CanEdit = ReportToReviewData.CanEdit,
                CanRemove = ReportToReviewData.CanDelete,
                ExternalValidation = ReportToReviewData.ExternalValidation,
                UserId = ReportToReviewData.UserId,
                ReportExternalId = ReportToReviewData.ExternalId,
                CanUndoReconciliationInReport = false
            };

            // Mileage is tested before Expense, so an object matching both opens the mileage page.
            // An Expense with the PerDiem type id opens the per diem wizard, and any other Expense
            // opens the generic page. A summarized expense of any other type only shows a fixed
            // error toast.
            if (expense is Mileage)
            {
                await Navigation.PushAsync<MileageExpenseViewModel, ExpenseParameters>(navigationParameters);
            }
            else if (expense is Expense)
            {
                if (expense.ExpenseTypeId == (int)ExpenseTypeEnum.PerDiem)
                {
                    await Navigation.PushAsync<PerDiemWizardViewModel, ExpenseParameters>(navigationParameters);
                }
                else
                {
                    await Navigation.PushAsync<ExpenseViewModel, ExpenseParameters>(navigationParameters);
                }
            }
            else
            {
                Toast("ERROR: contacte con soporte");
            }
        }

        /// <summary>
        /// The tracking events are sent before any check, so an approval blocked by validation is
        /// still recorded. The Creating state check stops a second tap while a send is already in
        /// flight, because the state is switched to Creating just below.
        /// </summary>
        private async void ApproveReport()
        {
            SendApproveReportTrackingEvents();
            if (ReportToReviewData != null)
            {
                if (!Validate() || ReportToReviewData.State == ReportStateEnum.Creating)
                    return;

                if (ReviewerDigitalSignatureRequired())
                {
                    ModalType = FloatingModalTypeEnum.ReviewerDigitalSignatureRequired;
                    return;
                }

                // The state is saved so it can be restored if the service call fails.
                var previousState = ReportToReviewData.State;
                ReportToReviewData.State = ReportStateEnum.Creating;
                // Setting ModalType to None closes the approval modal before the page is popped.
                ModalType = FloatingModalTypeEnum.None;
                // A null Comments value is sent as an empty string. The language comes from the
                // profile manager's culture code.
                var request = new PutSendReport
                {
                    ExternalId = ReportToReviewData.ExternalId,
                    Cc = string.IsNullOrEmpty(CC) ? new List<string>() : (IList<string>)CC.Split(','),
                    Comments = Comments ?? string.Empty,
                    Language = ProfileManager.GetCultureInfoCode()
                };

                // The Creating state is written to the repository inside the synchronizer's
                // no-synchronization scope, which the using block closes as soon as the update
                // returns.
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _reportToReviewRepository.Update(ReportToReviewData);
                }

                // The page is popped before the request is awaited. The later toast or modal
                // therefore appears over the previous page, while this instance still holds
                // ReportToReviewData for the cleanup.
                await Navigation.PopAsync();

                var result = await _reportService.PutRequestApproveReport<BaseApiResponse>(request);

                if (result.Succeeded)
                {
                    // After a successful approval, local data for the report is removed before the
                    // manager is told to refresh the review lists.
                    RemoveReportAndComponents();
                    Toast(LiteralsHelper.GetLiteral("ReportPage_RequestSuccessfully"));
                    _reportToReviewManager.NotifyRefreshReportToReview();
                }
                else
                {
                    ReportToReviewData.State = previousState;
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _reportToReviewRepository.Update(ReportToReviewData);
                    }

                    // When result.Data is null the message stays empty. When Data exists but has
                    // no custom message, the generic request-error literal is used instead.
                    var customError = string.Empty;

                    if (result.Data != null)
                    {
                        if (string.IsNullOrEmpty(result.Data.CustomMessage))
                            customError = LiteralsHelper.GetLiteral("ReportPage_RequestError");
                        else
                            customError = result.Data.CustomMessage;
                    }

                    // The failure reason goes out through MessagingCenter under the "OpenModal"
                    // key, because this page has already been popped; whichever page subscribes to
                    // that key opens the modal.
                    MessagingCenter.Send(new OpenModalModel(FloatingModalTypeEnum.RejectedReportReason, customError), "OpenModal");
                }
            }
        }

        /// <summary>
        /// The checks run in a fixed order: network, report sync state, every expense Ready, every
        /// expense synced. The first one that fails shows its toast and returns false. For example,
        /// an expense still in Processing while online fails the third check. An empty list passes
        /// both expense checks.
        /// </summary>
        private bool Validate()
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_WithoutInternet"));
                return false;
            }

            if (ReportToReviewData.SyncState != SynchronizationState.None)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ReportNotSynchronized"));
                return false;
            }

            bool containsWrongState = MenuItemExpenseData.Any(x => x.SummarizedExpense.State != ExpenseStateEnum.Ready);

            if (containsWrongState)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ExpensesNoReady"));
                return false;
            }

            bool containsAnyExpenseNotSynchronized = MenuItemExpenseData.Any(x => x.SummarizedExpense.SyncState != SynchronizationState.None);

            if (containsAnyExpenseNotSynchronized)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ExpensesNotSynchronized"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// The requirement is read directly from the report, so it reflects the report object that
        /// is currently loaded.
        /// </summary>
        private bool ReviewerDigitalSignatureRequired()
        {
            return ReportToReviewData.DigitalSignatureRequired;
        }

        /// <summary>
        /// Rejection checks only connectivity. It does not run Validate, the Creating guard or the
        /// signature check used by approval. The network check comes before the modal is closed, so
        /// when offline the reject modal stays open with its text.
        /// </summary>
        private async void RejectReport()
        {
            SendRejectReportTrackingEvents();
            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_WithoutInternet"));
                return;
            }

            ModalType = FloatingModalTypeEnum.None;

            if (ReportToReviewData != null)
            {
                var request = new PutSendReport
                {
                    ExternalId = ReportToReviewData.ExternalId,
                    Cc = string.IsNullOrEmpty(CC) ? new List<string>() : (IList<string>)CC.Split(','),
                    Comments = Comments ?? string.Empty,
                    Language = ProfileManager.GetCultureInfoCode()
                };

                // As in ApproveReport, the report is marked Creating and saved outside
                // synchronization before the page is popped and the request is sent.
                var previousState = ReportToReviewData.State;
                ReportToReviewData.State = ReportStateEnum.Creating;

                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _reportToReviewRepository.Update(ReportToReviewData);
                }

                await Navigation.PopAsync();

                var result = await _reportService.PutRejectReport(request);

                if (result.Succeeded)
                {
                    RemoveReportAndComponents();
                    _reportToReviewManager.NotifyRefreshReportToReview();
                    Toast(LiteralsHelper.GetLiteral("ReportPage_RejectSuccessfully"));
                }
                else
                {
                    // A failed rejection puts the report back in the state it had before.
                    ReportToReviewData.State = previousState;
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _reportToReviewRepository.Update(ReportToReviewData);
                    }

                    // A failed rejection only shows a toast; unlike approval, it opens no reason
                    // modal.
                    Toast(LiteralsHelper.GetLiteral("ReportPage_CanRejectSuccessfully"));
                }
            }
        }

        /// <summary>
        /// Deletes by the report's ExternalId and the active profile id across four stores: the
        /// report itself, its to-review advances, its expenses and its mileages.
        /// </summary>
        private void RemoveReportAndComponents()
        {
            int idProfile = _userProfile.IdProfile;

            _reportToReviewRepository.Delete(ReportToReviewData.ExternalId, idProfile);
            _advanceManager.DeleteToReviewByReportId(ReportToReviewData.ExternalId, idProfile);
            _expenseRepository.DeleteToReviewByReportId(ReportToReviewData.ExternalId, idProfile);
            _mileageExpenseRepository.DeleteToReviewByReportId(ReportToReviewData.ExternalId, idProfile);
        }

        /// <summary>
        /// Uses the same condition as ShowArrow, so a tap does nothing while the arrow is hidden.
        /// </summary>
        private async void NavigateToAdvanceResume()
        {
            if (HasAdvance && !IsClockVisible)
                await Navigation.PushAsync<AdvanceResumeViewModel, AdvanceDetailParameters>(new AdvanceDetailParameters
                {
                    ReportId = ReportToReviewData.ExternalId,
                    ToReview = true
                });
        }

        /// <summary>
        /// First re-reads the stored report by profile id and ExternalId. If that row is missing,
        /// the report already held stays in use.
        /// </summary>
        private void LoadReportToReviewExpenses()
        {
            if (ReportToReviewData != null)
            {
                var updatedReportToReview = _reportToReviewRepository.FirstOrDefault(i => i.IdProfile == _userProfile.IdProfile && i.ExternalId == ReportToReviewData.ExternalId);

                if (updatedReportToReview != null)
                    ReportToReviewData = updatedReportToReview;

                var expenses = _expenseManager.GetReportToReviewExpenses(_userProfile.IdProfile, ReportToReviewData.ReportIdentifier).Cast<SummarizedExpense>();
                var mileages = _mileageManager.GetReportToReviewMileages(_userProfile.IdProfile, ReportToReviewData.ReportIdentifier).Cast<SummarizedExpense>();
                // Expenses and mileages are merged into one list, ordered by state ascending, then
                // newest date first, then highest Id first. The merged list is then deduplicated
                // by ExternalId.
                var maExpenses = expenses.Concat(mileages).OrderBy(x => x.State).ThenByDescending(y => y.Date).ThenByDescending(z => z.Id).AsEnumerable();

                maExpenses = ListsHelper.DistinctBy(maExpenses, i => i.ExternalId);

                var menuItemExpenseData = new List<MenuItemSummarizedExpense>();

                if (ReportToReviewData != null)
                {
                    // Categories and payment types are loaded for the report's author (UserId),
                    // not the reviewer, because the items are matched against the author's ids. An
                    // id with no match leaves subCategory or paymentType null.
                    var categories = _categoryManager.GetReviewedUserAllCategories(ReportToReviewData.UserId);
                    var paymentTypes = _paymentTypeManager.GetAllPaymentTypesByUserId(ReportToReviewData.UserId);
                    foreach (var summarizedExpense in maExpenses)
                    {
                        var subCategory = categories.FirstOrDefault(x => x.Id == summarizedExpense.CategoryId);
                        var paymentType = paymentTypes.FirstOrDefault(x => x.Id == summarizedExpense.PaymentTypeId);

                        // Items in Processing state never get the double-line category layout. The
                        // parent category name uses a null-conditional, so a missing subcategory
                        // or parent leaves that label null. Each item shares the view model's
                        // RemoveExpenseCommand and the report's CanDelete flag.
                        menuItemExpenseData.Add(new MenuItemSummarizedExpense
                        {
                            SummarizedExpense = summarizedExpense,
                            ShowDoubleLineCategory = summarizedExpense.State != ExpenseStateEnum.Processing ? _categoryManager.ShouldShowDoubleLineCategory(subCategory) : false,
                            ParentCategoryMenuItem = _categoryManager.GetParentCategory(categories, subCategory)?.Name,
                            SubCategoryMenuItem = subCategory?.Name,
                            CanDeleteItem = ReportToReviewData.CanDelete,
                            DeleteCommand = RemoveExpenseCommand,
                            PaymentType = paymentType
                        });
                    }
                }

                // A new collection is assigned so the setter runs and raises the list and
                // empty-state notifications.
                MenuItemExpenseData = new ObservableCollection<MenuItemSummarizedExpense>(menuItemExpenseData);

            }

            // These run even when no report is loaded, so IsFirstTime turns false after the first
            // call and the dependent bindings refresh after any reload.
            IsFirstTime = false;
            OnPropertyChanged(nameof(HasAdvance));
            OnPropertyChanged(nameof(EmptyItemExpenses));
            OnPropertyChanged(nameof(IsClockVisible));
            OnPropertyChanged(nameof(TotalReportAmount));
        }

        /// <summary>
        /// Collects the descriptions of alerts whose ReportId equals the report's local
        /// RepositoryId. When there is at least one, they become a single non-animated ReportAlert
        /// element; when there are none, an empty list is published, which clears any earlier
        /// alerts.
        /// </summary>
        private void LoadReportToReviewAlerts()
        {
            bool animation = false;

            _notificationAreaElements = new List<NotificationAreaElement>();

            if (ReportToReviewData != null)
            {
                var alerts = _alertRepository.Select(i => i.ReportId == ReportToReviewData.RepositoryId).Select(i => i.Description);

                if (alerts != null && alerts.Any())
                {
                    _notificationAreaElements.Add(new NotificationAreaElement
                    {
                        InformationList = FillList(alerts),
                        NotificationType = NotificationAreaType.ReportAlert,
                        HasAnimation = animation
                    });
                }
            }

            NotificationAreaElement = _notificationAreaElements;

            OnPropertyChanged(nameof(NotificationAreaElement));
        }

        /// <summary>
        /// Wraps each string in an InformationListItem. Copying into a List also enumerates the
        /// alert query once here, instead of each time the list is read.
        /// </summary>
        private IEnumerable<InformationListItem> FillList(IEnumerable<string> items)
        {
            var result = new List<InformationListItem>();

            foreach (var i in items)
            {
                result.Add(new InformationListItem
                {
                    Item = i
                });
            }

            return result;
        }

        private void SendApproveReportTrackingEvents()
        {
            SendTrackingEvents(true);
        }

        private void SendRejectReportTrackingEvents()
        {
            SendTrackingEvents(false);
        }

        /// <summary>
        /// The copy-to and comment events fire only for values that are not whitespace; for
        /// example, a CC of " " is not tracked. The approve or reject modal event always fires
        /// after them.
        /// </summary>
        private void SendTrackingEvents(bool approved)
        {
            if (!string.IsNullOrWhiteSpace(CC))
            {
                _trackEventManager.TrackEvent("App - Report - Review - WithCopyTo", null);
            }

            if (!string.IsNullOrWhiteSpace(Comments))
            {
                _trackEventManager.TrackEvent("App - Report - Review - Comments", null);
            }

            string eventName = approved ? "App - Report - Review - Approve (Modal)" : "App - Report - Review - Reject (Modal)";
            _trackEventManager.TrackEvent(eventName, null);
        }
    }
}
