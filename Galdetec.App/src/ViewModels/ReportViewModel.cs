/*
 * Shows one expense report with its receipts and carries out the user's actions on it: editing the
 * header, adding or detaching receipts, deleting, recovering and requesting approval. Initialize
 * picks the report, creating a fast report first when asked, and reloads it from the local
 * repository. LoadReportExpenses then rebuilds the receipt rows and the notification area, and it
 * runs again on OnAppearing and whenever a synchronization-finished message arrives. The
 * permission properties are derived from ReportData.State, the profile snapshot and the stored
 * recover options, and the ReportData setter re-raises them. Approval and recovery first write an
 * interim state locally with synchronization suppressed, pop the page, call the report service,
 * and then store the final state according to the HTTP result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services;
using Galdetec.App.ViewModels;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.ViewModels.PerDiem;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Forms;
using Entities = Galdetec.App.Data.Entities;
using ExpenseTypeEnum = Galdetec.App.DTO.Enum.ExpenseTypeEnum;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// Receives its ReportParameters through Initialize. After that, ReportData is non-null only
    /// when the base report is a Report found in the repository. Most members dereference
    /// ReportData, so the bool properties guard against null and return false, while the action
    /// methods assume it is set.
    /// </summary>
    public class ReportViewModel : GaldetecBaseViewModel, IParametizableViewModel<ReportParameters>
    {

        private readonly ISynchronizer _synchronizer;

        private readonly IReportService _reportService;

        private readonly IReportRepository _reportRepository;

        private readonly IExpenseRepository _expenseRepository;

        private readonly IMileageExpenseRepository _mileageExpenseRepository;

        private readonly IRecoverReportOptionsRepository _recoverReportOptionsRepository;

        private readonly IConnectivityManager _connectivityManager;

        private readonly IReportManager _reportManager;

        private readonly ITicketStateTracker _expenseTracker;

        private readonly IReportTracker _reportTracker;

        private readonly IReportsToReviewTracker _reportsToReviewTracker;

        private readonly ICategoryManager _categoryManager;

        private readonly IAdvanceManager _advanceManager;

        private readonly IPaymentTypeManager _paymentTypeManager;

        private readonly IWorkflowManager _workflowManager;

        private readonly ITrackEventManager _trackEventManager;

        private readonly IImageManager _imageManager;

        private readonly IExpenseManager _expenseManager;

        private readonly IMileageManager _mileageManager;

        /// <summary>
        /// Snapshot of the active profile taken once in the constructor. Every permission check
        /// reads this copy, while UserType reads the active profile again on each access.
        /// </summary>
        protected Profile _userProfile;

        /// <summary>
        /// Recover options stored for this profile, loaded once in the constructor. The value can
        /// be null, so each read goes through a null check or "?? false", and a missing record
        /// denies every recover-related permission.
        /// </summary>
        protected RecoverReportOptions _recoverReportOptions;

        /// <summary>
        /// Starts as an empty lambda, so LoadReportExpenses can invoke it without checking for
        /// subscribers.
        /// </summary>
        public event Action RefreshToolbarItems = () => { };

        /// <summary>
        /// The report exactly as handed in through ReportParameters. ReportData is loaded from the
        /// repository only when this object is a Report.
        /// </summary>
        private BaseReport _baseReportData;

        private Report _reportData;

        private bool _requesterDigitalSignatureRequired;

        private bool _requesterElectronicSignatureRequired;

        private string _electronicSignatureImage;

        private bool _hasAdvance;

        /// <summary>
        /// Liquidations of the report's advances, filled by LoadReportLiquidations. Validate reads
        /// them only when HasAdvance is true, so they must have been loaded by then.
        /// </summary>
        private List<ReportLiquidation> _reportLiquidations;

        private ObservableCollection<MenuItemSummarizedExpense> _menuItemExpenseData;

        private MenuItemSummarizedExpense _selectedItemExpenseData;

        private SummarizedExpense _selectedExpenseData;

        private bool _isRefreshing;

        private bool _reportCommentVisibility;

        private string _cc;

        private List<string> _ccList;

        private string _comments;

        /// <summary>
        /// Scratch list that SetNotificationAreaElements builds. It is published through
        /// NotificationAreaElement and then replaced by a new empty list, so each call starts from
        /// nothing.
        /// </summary>
        private List<NotificationAreaElement> _notificationAreaElements;

        /// <summary>
        /// The list the view binds to. It is only ever replaced as a whole, so the reference check
        /// in its setter always sees a change.
        /// </summary>
        private List<NotificationAreaElement> _notificationAreaElement;

        private ICommand _editReportCommand;

        private ICommand _showReportDetailCommand;

        private ICommand _deleteReportCommand;

        private ICommand _removeExpenseCommand;

        private ICommand _addExpensesToReportCommand;

        private ICommand _startRequestApproveFlowCommand;

        private ICommand _validateSignatureCommand;

        private ICommand _synchronizeReportCommand;

        private ICommand _reportCommentCommand;

        private ICommand _navigateToAdvanceResumeCommand;

        private ICommand _recoverReportCommand;

        private ICommand _editHeaderPeriodCommand;

        private ICommand _removeExpensesOutPeriodCommand;

        private ICommand _showOverlapingReportsCommand;

        private ICommand _undoReportChangesCommand;

        public ReportViewModel(
            IReportRepository reportRepository,
            IExpenseRepository expenseRepository,
            IMileageExpenseRepository mileageExpenseRepository,
            IReportService reportService,
            ISynchronizer synchronizer,
            IConnectivityManager connectivityManager,
            IReportManager reportManager,
            IProfileManager profileManager,
            ITicketStateTracker expenseTracker,
            IReportTracker reportTracker,
            IReportsToReviewTracker reportsToReviewTracker,
            IRecoverReportOptionsRepository recoverReportOptionsRepository,
            ICategoryManager categoryManager,
            IAdvanceManager advanceManager,
            IPaymentTypeManager paymentTypeManager,
            IWorkflowManager workflowManager,
            ITrackEventManager trackEventManager,
            IImageManager imageManager,
            IExpenseManager expenseManager,
            IMileageManager mileageManager)
            : base(profileManager)
        {
            _synchronizer = synchronizer;
            _reportService = reportService;
            _reportRepository = reportRepository;
            _expenseRepository = expenseRepository;
            _mileageExpenseRepository = mileageExpenseRepository;
            _recoverReportOptionsRepository = recoverReportOptionsRepository;
            _connectivityManager = connectivityManager;
            _reportManager = reportManager;
            // ProfileManager comes from the base constructor, which has already run with
            // profileManager at this point.
            _userProfile = ProfileManager.GetActiveProfile();
            _categoryManager = categoryManager;
            _advanceManager = advanceManager;
            _paymentTypeManager = paymentTypeManager;
            _workflowManager = workflowManager;
            _trackEventManager = trackEventManager;
            _imageManager = imageManager;
            _expenseManager = expenseManager;
            _mileageManager = mileageManager;
            _expenseTracker = expenseTracker;
            _reportTracker = reportTracker;
            _reportsToReviewTracker = reportsToReviewTracker;

            // Each command is created once here. The command properties only raise a change when a
            // different instance is assigned.
            StartRequestApproveFlowCommand = new Command(async () => await StartReportApproveFlow());
            ValidateSignatureCommand = new Command(signatureImage => ValidateSignatureImage(signatureImage));
            SendReportCommand = new Command(async () => await RequestApproveReport());
            AddExpensesToReportCommand = new Command(AddExpensesToReport);
            DeleteReportCommand = new Command(DeleteReport);
            RemoveExpenseCommand = new Command(RemoveExpense);
            NavigateToAdvanceResumeCommand = new Command(NavigateToAdvanceResume);
            ShowReportCommentCommand = new Command(ShowReportComment);
            EditReportCommand = new Command(NavigateToEditReport);
            ShowReportDetailCommand = new Command(NavigateToShowReportDetail);
            RecoverReportCommand = new Command(RecoverReport);
            EditHeaderPeriodCommand = new Command(EditHeaderPeriod);
            RemoveExpensesOutPeriodCommand = new Command(RemoveExpensesOutPeriod);
            ShowOverlapingReportsCommand = new Command(ShowOverlapingReports);
            UndoReportChangesCommand = new Command(UndoReportChanges);

            MenuItemExpenseData = new ObservableCollection<MenuItemSummarizedExpense>();
            ReportCommentVisibility = false;
            _notificationAreaElements = new List<NotificationAreaElement>();
            // Needs _userProfile, which is set above. The options stay null when nothing is stored
            // for this profile, and every check that depends on them then answers false.
            _recoverReportOptions = _recoverReportOptionsRepository.FirstOrDefault(i => i.IdProfile == _userProfile.IdProfile);

            // Subscribing last means a synchronization message handled afterwards finds every
            // repository and manager field already assigned.
            Subscriptions();
        }

        public BaseReport BaseReportData
        {
            get { return _baseReportData; }
            set
            {
                if (Equals(_baseReportData, value)) return;
                _baseReportData = value;
                // RefreshCommand builds a new Command on each read, so raising it makes bindings
                // fetch a fresh instance.
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged();
            }
        }

        public Report ReportData
        {
            get { return _reportData; }
            set
            {
                if (Equals(_reportData, value)) return;
                _reportData = value;
                // Every derived property that reads ReportData is re-raised here. A new property
                // that depends on ReportData must be added to this list, or the view keeps showing
                // its old value.
                OnPropertyChanged(nameof(EmptyItemExpenses));
                OnPropertyChanged(nameof(CanDelete));
                OnPropertyChanged(nameof(CanEditHeader));
                OnPropertyChanged(nameof(CanViewHeader));
                OnPropertyChanged(nameof(CanAddExpenses));
                OnPropertyChanged(nameof(CanRecoverReport));
                OnPropertyChanged(nameof(IsRecovered));
                OnPropertyChanged(nameof(IsValidReportByState));
                OnPropertyChanged(nameof(CanRequestApprove));
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged(nameof(IsClockVisible));
                OnPropertyChanged(nameof(ShowArrow));
                OnPropertyChanged(nameof(TotalReportAmount));
                OnPropertyChanged(nameof(IsQuiteExpensesVisible));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set by LoadSignatureRequirements. StartReportApproveFlow checks it before the electronic
        /// signature, and when it is true the flow stops at the digital-signature modal.
        /// </summary>
        public bool RequesterDigitalSignatureRequired
        {
            get => _requesterDigitalSignatureRequired;
            set
            {
                if (_requesterDigitalSignatureRequired == value) return;
                _requesterDigitalSignatureRequired = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Private because it only drives StartReportApproveFlow. It is true when the profile
        /// enables electronic signature and either applies it to all workflows or the report's
        /// workflow asks for it.
        /// </summary>
        private bool RequesterElectronicSignatureRequired
        {
            get => _requesterElectronicSignatureRequired;
            set
            {
                if (_requesterElectronicSignatureRequired == value) return;
                _requesterElectronicSignatureRequired = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Base64 text produced by ValidateSignatureImage and sent as-is in the approval request.
        /// It stays null when no signature was captured.
        /// </summary>
        public string ElectronicSignatureImage
        {
            get { return _electronicSignatureImage; }
            set
            {
                if (string.Equals(_electronicSignatureImage, value, StringComparison.Ordinal)) return;
                _electronicSignatureImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Also re-raises ShowArrow, because the arrow needs an advance and a hidden clock.
        /// </summary>
        public bool HasAdvance
        {
            get => _hasAdvance;
            set
            {
                if (_hasAdvance == value) return;
                _hasAdvance = value;
                OnPropertyChanged(nameof(ShowArrow));
                OnPropertyChanged();
            }
        }

        public List<ReportLiquidation> reportLiquidations
        {
            get { return _reportLiquidations; }
            set
            {
                if (Equals(reportLiquidations, value)) return;
                _reportLiquidations = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// LoadReportExpenses replaces this collection as a whole. RemoveExpense edits it in place,
        /// which bypasses this setter, so RemoveExpense raises EmptyItemExpenses itself.
        /// </summary>
        public ObservableCollection<MenuItemSummarizedExpense> MenuItemExpenseData
        {
            get { return _menuItemExpenseData; }
            set
            {
                if (Equals(MenuItemExpenseData, value)) return;
                _menuItemExpenseData = value;
                OnPropertyChanged(nameof(EmptyItemExpenses));
                OnPropertyChanged(nameof(IsQuiteExpensesVisible));
                OnPropertyChanged(nameof(CanRequestApprove));
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when no report is loaded, when the list is null, or when the list has no rows.
        /// </summary>
        public bool EmptyItemExpenses =>
            ReportData == null || _menuItemExpenseData == null || !_menuItemExpenseData.Any();


        /// <summary>
        /// Choosing a non-null row navigates straight away. The equality check means choosing the
        /// same row again while it is still selected does nothing.
        /// </summary>
        public MenuItemSummarizedExpense SelectedItemExpenseData
        {
            get
            {
                return _selectedItemExpenseData;
            }
            set
            {
                if (Equals(_selectedItemExpenseData, value)) return;
                _selectedItemExpenseData = value;
                OnPropertyChanged();
                if (_selectedItemExpenseData != null)
                {
                    NavigateToExpense(value.SummarizedExpense);
                }
            }
        }

        /// <summary>
        /// NavigateToExpense writes null back here for blocked receipts. That call re-enters this
        /// setter with null and skips navigation.
        /// </summary>
        public SummarizedExpense SelectedExpenseData
        {
            get
            {
                return _selectedExpenseData;
            }
            set
            {
                if (Equals(_selectedExpenseData, value)) return;
                _selectedExpenseData = value;
                OnPropertyChanged();
                if (_selectedExpenseData != null)
                {
                    NavigateToExpense(value);
                }
            }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value) return;
                _isRefreshing = value;
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Offline, it only shows a toast. IsRefreshing stops a second pull from starting another
        /// round while one is running. The expense sync has no callback, so only the report sync's
        /// callback clears IsRefreshing and reloads the rows. The subscriptions also reload when
        /// either group finishes.
        /// </summary>
        public ICommand RefreshCommand => new Command(obj =>
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                return;
            }

            if (!IsRefreshing)
            {
                IsRefreshing = true;
                _synchronizer.SynchronizeAll("expense", null);
                _synchronizer.SynchronizeAll("report", result =>
                {
                    IsRefreshing = false;
                    LoadReportExpenses();
                });
            }
        });

        public string ApproveButtonText
        {
            get
            {
                return LiteralsHelper.GetLiteral("ReportPage_Aproval");
            }
        }

        /// <summary>
        /// Delegates to ShowBin, which combines the profile's delete rights, the report state and
        /// the recover options.
        /// </summary>
        public bool CanDelete => ShowBin();

        /// <summary>
        /// Needs an editable state and no out-of-period receipts on a Closed report. For example, a
        /// Closed report holding one SurpassReportPeriod receipt cannot be submitted until that
        /// receipt is removed.
        /// </summary>
        public bool CanRequestApprove => IsValidReportByState && !IsQuiteExpensesVisible;

        /// <summary>
        /// Recovered reports follow the pending option and RecoveredAndOpen reports follow the
        /// approved option. Otherwise only Open, Accepted and Closed allow edits, so Pending,
        /// Rejected or no report at all give false.
        /// </summary>
        public bool CanEditHeader
        {
            get
            {
                if (ReportData != null)
                {
                    if(ReportData.State == ReportStateEnum.Recovered)
                    {
                        return _recoverReportOptions?.CanEditHeaderFromPending ?? false;
                    }

                    if (ReportData.State == ReportStateEnum.RecoveredAndOpen)
                    {
                        return _recoverReportOptions?.CanEditHeaderFromApproved ?? false;
                    }
                    
                    return ReportData.State == ReportStateEnum.Open ||
                            ReportData.State == ReportStateEnum.Accepted ||
                            ReportData.State == ReportStateEnum.Closed;
                }
                return false;
            }
        }

        /// <summary>
        /// Offers the read-only header when editing is not allowed, except for AddedModified and
        /// Modified reports, where neither view is shown. For example, a Pending report has
        /// CanEditHeader false, so this is true.
        /// </summary>
        public bool CanViewHeader
        {
            get
            {
                return ReportData != null &&
                        !CanEditHeader &&
                        ReportData.State != ReportStateEnum.AddedModified &&
                        ReportData.State != ReportStateEnum.Modified;
            }
        }

        /// <summary>
        /// Same shape as CanEditHeader but uses the add-receipt options. Closed is not among the
        /// plain states, so a Closed report accepts no new receipts.
        /// </summary>
        public bool CanAddExpenses
        {
            get
            {
                if (ReportData != null)
                {
                    if(ReportData.State == ReportStateEnum.Recovered)
                    {
                        return _recoverReportOptions?.CanAddReceiptFromPending ?? false;
                    }

                    if (ReportData.State == ReportStateEnum.RecoveredAndOpen)
                    {
                        return _recoverReportOptions?.CanAddReceiptFromApproved ?? false;
                    }

                    return ReportData.State == ReportStateEnum.Open ||
                            ReportData.State == ReportStateEnum.Accepted;
                }
                return false;
            }
        }

        /// <summary>
        /// All of these must hold: the options exist and allow recovery, the profile has digital
        /// signature disabled, and the report is Pending or AuthorizationPending. An Open report
        /// therefore never offers recovery.
        /// </summary>
        public bool CanRecoverReport
        {
            get
            {
                return _recoverReportOptions != null &&
                        _recoverReportOptions.CanRecoverPendingReport &&
                        !_userProfile.DigitalSignatureEnabled &&
                        ReportData != null &&
                        (ReportData.State == ReportStateEnum.Pending ||
                        ReportData.State == ReportStateEnum.AuthorizationPending);
            }
        }

        public bool IsRecovered
        {
            get
            {
                return ReportData != null &&
                        (ReportData.State == ReportStateEnum.Recovered||
                        ReportData.State == ReportStateEnum.RecoveredAndOpen);
            }
        }

        /// <summary>
        /// The four states in which the report can be edited and submitted. NavigateToExpense and
        /// the row CanDeleteItem flag extend this set with AddedModified, Modified and Closed.
        /// </summary>
        public bool IsValidReportByState
        {
            get
            {
                return ReportData != null &&
                        (ReportData.State == ReportStateEnum.Open ||
                        ReportData.State == ReportStateEnum.Accepted ||
                        ReportData.State == ReportStateEnum.Recovered ||
                        ReportData.State == ReportStateEnum.RecoveredAndOpen);
            }
        }

        public bool ReportCommentVisibility
        {
            get => _reportCommentVisibility;
            set
            {
                if (_reportCommentVisibility == value) return;
                _reportCommentVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Raw comma-separated text from the view. RequestApproveReport cleans it up before
        /// sending.
        /// </summary>
        public string CC
        {
            get => _cc;
            set
            {
                if (string.Equals(_cc, value, StringComparison.Ordinal)) return;
                _cc = value;
                OnPropertyChanged();
            }
        }

        public List<string> CcList
        {
            get { return _ccList; }
            set
            {
                if (Equals(CcList, value)) return;
                _ccList = value;
                OnPropertyChanged();
            }
        }

        public string Comments
        {
            get => _comments;
            set
            {
                if (string.Equals(_comments, value, StringComparison.Ordinal)) return;
                _comments = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ShowClock comes from the stored report, and RemoveExpense may refresh it through
        /// ShowClockReport.
        /// </summary>
        public bool IsClockVisible => ReportData != null && ReportData.ShowClock;

        /// <summary>
        /// The amount is already formatted on the report. "0.00" is shown only while no report is
        /// loaded.
        /// </summary>
        public string TotalReportAmount => ReportData != null ? ReportData.AmmountStr : "0.00";

        /// <summary>
        /// True only when at least one row is in SurpassReportPeriod and the report is Closed. For
        /// example, a Closed report with one such row gives true, which hides approval through
        /// CanRequestApprove. The same receipts on an Open report give false.
        /// </summary>
        public bool IsQuiteExpensesVisible {
            get  {
                if (MenuItemExpenseData != null)
                {
                    if (MenuItemExpenseData.Any(i => i.SummarizedExpense.State == ExpenseStateEnum.SurpassReportPeriod) && ReportData != null)
                    {
                        return ReportData.State == ReportStateEnum.Closed;
                    }
                }                

                return false;
            }
        }

        /// <summary>
        /// Reads the active profile on every access instead of the _userProfile snapshot.
        /// </summary>
        public int UserType => (int)ProfileManager.GetActiveProfile().UserType;

        /// <summary>
        /// Matches the condition NavigateToAdvanceResume checks, so the command does nothing
        /// whenever the arrow is hidden.
        /// </summary>
        public bool ShowArrow => HasAdvance && !IsClockVisible;

        /// <summary>
        /// Like the other command properties, this one is assigned once in the constructor.
        /// </summary>
        public ICommand EditReportCommand
        {
            get
            {
                return _editReportCommand;
            }
            set
            {
                if (Equals(_editReportCommand, value)) return;
                _editReportCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Edits are allowed only when SyncState is Synchronized or AddedModifiedSynchronized. In
        /// any other sync state the user sees a toast, and ReportData is reloaded from the
        /// repository so the page shows the stored copy. On success it passes CanEditReportPeriods
        /// so the edit page knows whether the periods can change.
        /// </summary>
        private async void NavigateToEditReport()
        {
            _trackEventManager.TrackEvent("App - Report - Detail - Edit");
            if (ReportData.SyncState != SynchronizationState.Synchronized  && ReportData.SyncState != SynchronizationState.AddedModifiedSynchronized)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ReportNotSynchronized"));
                ReportData = _reportRepository.FirstOrDefault(x => x.RepositoryId == ReportData.RepositoryId);
            }
            else
            {
                if (ReportData != null)
                {
                    await Navigation.PushAsync<EditReportViewModel, EditReportParameters>(
                        new EditReportParameters()
                        {
                            Report = ReportData,
                            CandEditReportPeriods = CanEditReportPeriods()
                        });
                }
            }
        }

        public ICommand ShowReportDetailCommand
        {
            get
            {
                return _showReportDetailCommand;
            }
            set
            {
                if (Equals(_showReportDetailCommand, value)) return;
                _showReportDetailCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stricter than NavigateToEditReport: only Synchronized is accepted. IsEditable carries
        /// CanEditHeader to the detail page.
        /// </summary>
        private async void NavigateToShowReportDetail()
        {
            if (ReportData.SyncState != SynchronizationState.Synchronized)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ReportNotSynchronized"));
                ReportData = _reportRepository.FirstOrDefault(x => x.RepositoryId == ReportData.RepositoryId);
            }
            else
            {
                if (ReportData != null)
                {
                    await Navigation.PushAsync<ReportDetailViewModel, EditReportParameters>(
                        new EditReportParameters()
                        {
                            Report = ReportData,
                            IsEditable = CanEditHeader
                        });
                }
            }
        }

        /// <summary>
        /// Report, expense and mileage entity syncs rebuild the receipt rows, and advance syncs
        /// recompute HasAdvance. For group syncs, a null Group counts as no match through "??
        /// false", and a Group matching both "report" and "advance" triggers both reloads.
        /// </summary>
        private void Subscriptions()
        {
            SubscribeToEvent<EntitySynchronizationFinished>(msg =>
            {
                if (msg.EntityType == typeof(Entities.Report) || msg.EntityType == typeof(Entities.Expense) || msg.EntityType == typeof(Entities.Mileage))
                {
                    LoadReportExpenses();
                }

                if (msg.EntityType == typeof(Entities.Advance))
                {
                    FindReportAdvances();
                }
            });

            SubscribeToEvent<SynchronizationFinished>(msg =>
            {
                if ((msg.Group?.Contains("expense") ?? false) || (msg.Group?.Contains("report") ?? false))
                {
                    LoadReportExpenses();
                }

                if (msg.Group?.Contains("advance") ?? false)
                {
                    FindReportAdvances();
                }
            });
        }

        /// <summary>
        /// The advance summary is looked up by the report's ExternalId, not by its local
        /// identifier.
        /// </summary>
        private async void NavigateToAdvanceResume()
        {
            if (HasAdvance && !IsClockVisible)
            {
                await Navigation.PushAsync<AdvanceResumeViewModel, AdvanceDetailParameters>(
                    new AdvanceDetailParameters()
                    {
                        ReportId = ReportData.ExternalId,
                        ShowToolBarInfoItem = true
                    });
            }
        }

        public ICommand DeleteReportCommand
        {
            get
            {
                return _deleteReportCommand;
            }
            set
            {
                if (Equals(_deleteReportCommand, value)) return;
                _deleteReportCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each row receives this instance as its DeleteCommand during LoadReportExpenses. A
        /// replacement assigned later reaches the rows only on the next reload.
        /// </summary>
        public ICommand RemoveExpenseCommand
        {
            get
            {
                return _removeExpenseCommand;
            }
            set
            {
                if (Equals(_removeExpenseCommand, value)) return;
                _removeExpenseCommand = value;
                OnPropertyChanged(nameof(RefreshCommand));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The parameter must be a MenuItemSummarizedExpense. Anything else is ignored. Permission
        /// comes from CanRemoveExpense, and a refusal only shows the recovered-report notice.
        /// </summary>
        private async void RemoveExpense(object objectToDelete)
        {
            if (objectToDelete is MenuItemSummarizedExpense menuItemExpenseToDelete)
            {
                if (CanRemoveExpense(menuItemExpenseToDelete.SummarizedExpense))
                {
                    var accept = await ShowNotification("",
                    LiteralsHelper.GetLiteral("ReportPage_Remove_Expense"),
                    LiteralsHelper.GetLiteral("SavedExpensesPage_Accept"),
                    LiteralsHelper.GetLiteral("SavedExpensesPage_Cancel"));

                    if (accept)
                    {
                        SummarizedExpense receiptToDelete = menuItemExpenseToDelete.SummarizedExpense;
                        // Detaching is done by clearing ReportId and saving through the repository
                        // that matches the receipt's runtime type. Unlike DeleteReport, these
                        // updates are not wrapped in a no-synchronization context.
                        receiptToDelete.ReportId = default;
                        if(receiptToDelete is Expense expense)
                            _expenseRepository.Update(expense);
                        if (receiptToDelete is Mileage mileage)
                            _mileageExpenseRepository.Update(mileage);
                        MenuItemExpenseData.Remove(menuItemExpenseToDelete);
                        if (ReportData != null && ReportData.SyncState !=  SynchronizationState.AddedModified &&
                            ReportData.SyncState != SynchronizationState.AddedModifiedSynchronized)
                        {
                            // For reports that are not in an AddedModified sync state, the clock
                            // flag is recomputed by the manager. "as" gives null when the result
                            // is not a Report, and ReportData would then become null.
                            ReportData = _reportManager.ShowClockReport(ReportData.ReportIdentifier) as Report;
                        }
                        // These notifications are needed because the in-place Remove above does
                        // not go through the MenuItemExpenseData setter.
                        OnPropertyChanged(nameof(EmptyItemExpenses));
                        OnPropertyChanged(nameof(IsClockVisible));
                    }
                }
                else
                {
                    await ShowNotification(
                        string.Empty,
                        LiteralsHelper.GetLiteral("ReportPage_RemoveExpense_RecoveredReport"),
                        LiteralsHelper.GetLiteral("ManualExpensePage_RequiredRecordsInDynamicFieldsAccept")
                    );
                }
            }
        }

        /// <summary>
        /// RecoveredAndOpen reports cannot be deleted and only get an informational dialog. After
        /// the user confirms, each receipt linked by ReportIdentifier is detached locally, the
        /// report's advances are deleted, and the report is flagged IsRemoved instead of being
        /// erased, before the page is popped.
        /// </summary>
        private async void DeleteReport()
        {
            _trackEventManager.TrackEvent("App - Report - Detail - Delete");
            if (ReportData != null)
            {
                if (ReportData.State == ReportStateEnum.RecoveredAndOpen)
                {
                    await ShowNotification(
                        "",
                        LiteralsHelper.GetLiteral("ReportPage_Remove_RecoveredReport"),
                        LiteralsHelper.GetLiteral("SavedExpensesPage_Accept"),
                        ""
                    );
                    return;
                }

                var accept = await ShowNotification("",
                    LiteralsHelper.GetLiteral("SavedReportsPage_ConfirmDelete"),
                    LiteralsHelper.GetLiteral("SavedExpensesPage_Accept"),
                    LiteralsHelper.GetLiteral("SavedExpensesPage_Cancel"));

                if (accept)
                {
                    foreach (var expense in _expenseRepository.Select(
                    x => x.ReportId == ReportData.ReportIdentifier))
                    {
                        expense.ReportId = null;
                        // A separate no-synchronization context wraps each detach, so these
                        // changes are not pushed one by one. The final report update below runs
                        // outside such a context.
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _expenseRepository.Update(expense);
                        }
                    }

                    foreach (var mileage in _mileageExpenseRepository.Select(
                    x => x.ReportId == ReportData.ReportIdentifier))
                    {
                        mileage.ReportId = null;
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _mileageExpenseRepository.Update(mileage);
                        }
                    }

                    _advanceManager.DeleteAdvanceFromReport(_userProfile.IdProfile, ReportData.ReportIdentifier);
                    ReportData.IsRemoved = true;
                    _reportRepository.Update(ReportData);
                    await Navigation.PopAsync();
                }
            }
        }

        /// <summary>
        /// LoadReportExpenses runs first and only reloads when ReportData is already set. The
        /// repository read that follows covers the case where it was still null. Signature
        /// requirements read ReportData.WorkflowId, hence the null guard.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            LoadReportExpenses();
            if (_baseReportData is Report)
            {
                ReportData = _reportRepository.FirstOrDefault(x => x.RepositoryId == BaseReportData.RepositoryId);
            }

            LoadReportLiquidations();

            _expenseTracker.SetForegroundMode();
            _reportTracker.Resume();
            _reportsToReviewTracker.Resume();

            if (ReportData != null)
            {
                LoadSignatureRequirements();
            }
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            // Counterpart of OnAppearing: the expense tracker is stopped and the other two are
            // paused until the page shows again.
            _expenseTracker.Stop();
            _reportTracker.Pause();
            _reportsToReviewTracker.Pause();
        }

        /// <summary>
        /// When CreateFastReport is set, the manager's new report is written back onto the caller's
        /// parameters object before being used.
        /// </summary>
        public void Initialize(ReportParameters parameters)
        {
            if (parameters.CreateFastReport)
            {
                parameters.BaseReport = _reportManager.CreateFastReport();
            }

            BaseReportData = parameters.BaseReport;
            // When the base report is not a Report, ReportData stays null, and every permission
            // property and action guard treats the page as having no report.
            if (_baseReportData is Report)
            {
                ReportData = _reportRepository.FirstOrDefault(x => x.RepositoryId == BaseReportData.RepositoryId);
            }

            FindReportAdvances();
        }

        /// <summary>
        /// Advances are matched on the report's ExternalId. HasAdvance keeps its previous value
        /// when the profile or report is missing, yet it is raised either way.
        /// </summary>
        private void FindReportAdvances()
        {
            if (_userProfile != null && ReportData != null)
            {
                HasAdvance = _advanceManager.GetAdvancesByReportId(_userProfile.IdProfile, ReportData.ExternalId, false, false).Any();
            }
            OnPropertyChanged("HasAdvance");
        }

        /// <summary>
        /// Needs ReportData to be set. Receipts waiting for a card payment, or card-paid receipts
        /// that are already reconciled, are blocked with a toast, and the selection is cleared. The
        /// target page is picked by type: mileage first, then receipts whose ExpenseTypeId is
        /// PerDiem, then the general expense page.
        /// </summary>
        public async void NavigateToExpense(SummarizedExpense expense)
        {
            if (expense.State == ExpenseStateEnum.CardPaymentPending)
            {
                SelectedExpenseData = null;
                Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_ExpensePendingMessage"));
                return;
            }

            if (expense.State == ExpenseStateEnum.CardPaymentOk)
            {
                if (((Expense)expense).IsReconciled)
                {
                    SelectedExpenseData = null;
                    Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_ExpensePendingMessage"));
                    return;
                }
            }

            ExpenseParameters navigationParameters;
            // Editable states get permissions computed for each receipt. Every other state, for
            // example Pending, opens the receipt in review mode with editing and removal turned
            // off.
            if (IsValidReportByState || ReportData.State == ReportStateEnum.AddedModified || ReportData.State == ReportStateEnum.Modified || ReportData.State == ReportStateEnum.Closed)
            {
                navigationParameters = new ExpenseParameters
                {
                    RepositoryId = expense.Id,
                    CanEdit = CanEditExpense(expense),
                    CanRemove = CanRemoveExpense(expense),
                    ReportExternalId = ReportData.ReportIdentifier,
                    ExtraInfoBar = CanEditExpense(expense) ? string.Empty : LiteralsHelper.GetLiteral("ReportPage_ShowExpense_RecoveredReport"),
                    ExpenseOutOfPeriod = IsExpenseOutOfPeriod(expense),
                    CanUndoReconciliationInReport = true
                };
            }
            else
            {
                navigationParameters = new ExpenseParameters
                {
                    RepositoryId = expense.Id,
                    CanEdit = false,
                    CanRemove = false,
                    IsReview = true,
                    ReportExternalId = ReportData.ReportIdentifier,
                    ExtraInfoBar = string.Empty,
                    CanUndoReconciliationInReport = false
                };
            }

            if (expense is Mileage)
            {
                await Navigation.PushAsync<MileageExpenseViewModel, ExpenseParameters>(navigationParameters);
            }
            else if(expense.ExpenseTypeId == (int) ExpenseTypeEnum.PerDiem)
            {
                await Navigation.PushAsync<PerDiemWizardViewModel, ExpenseParameters>(navigationParameters);
            }
            else
            {
                await Navigation.PushAsync<ExpenseViewModel, ExpenseParameters>(navigationParameters);
            }
        }

        public ICommand StartRequestApproveFlowCommand
        {
            get
            {
                return _startRequestApproveFlowCommand;
            }
            set
            {
                if (Equals(_startRequestApproveFlowCommand, value)) return;
                _startRequestApproveFlowCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs Validate, then checks the digital signature and then the electronic signature, and
        /// ends by opening the approval modal. For the electronic signature, the service is asked
        /// whether the current receipts need it. An OK true shows the signature modal, an OK false
        /// falls through to approval, and any other status shows a toast and stops.
        /// </summary>
        private async Task StartReportApproveFlow()
        {
            _trackEventManager.TrackEvent("App - Report - Detail - RequestApproval (Page)");
            if (!Validate())
            {
                return;
            }

            if (RequesterDigitalSignatureRequired)
            {
                ModalType = FloatingModalTypeEnum.RequesterDigitalSignatureRequired;
                return;
            }

            if (RequesterElectronicSignatureRequired)
            {
                var apiIsValid =
                    await _reportService.IsCurrentExpensesRequiringDigitalSignature<BaseApiResponse<bool>>(
                        ReportData.ExternalId);
                if (apiIsValid.StatusCode == HttpStatusCode.OK)
                {
                    if (apiIsValid.Data.Data)
                    {
                        ModalLiveInfo = _userProfile.ElectronicSignatureCustomMessage;
                        ModalType = FloatingModalTypeEnum.ElectronicSignature;
                        return;
                    }
                }
                else
                {
                    Toast(LiteralsHelper.GetLiteral("ReportPage_GenericExpensesNoAdded"), duration: 2);
                    return;
                }
            }

            if (ReportData != null)
            {
                ModalType = FloatingModalTypeEnum.RequestApproveReport;
            }
        }

        public ICommand ValidateSignatureCommand
        {
            get
            {
                return _validateSignatureCommand;
            }
            set
            {
                if (Equals(_validateSignatureCommand, value)) return;
                _validateSignatureCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A Stream is checked, converted to base64 and stored. Any other argument reuses the image
        /// stored earlier. For example, a null argument with a valid stored image still opens the
        /// approval modal, while an invalid stream leaves everything unchanged.
        /// </summary>
        private void ValidateSignatureImage(object signatureImage)
        {
            if (signatureImage is Stream stream)
            {
                if (!_imageManager.IsValidStreamImage(stream))
                {
                    return;
                }

                ElectronicSignatureImage = _imageManager.ConvertStreamToBase64(stream);
            }

            if (!_imageManager.IsValidBase64Image(ElectronicSignatureImage))
            {
                return;
            }
            if (ReportData != null)
            {
                ModalType = FloatingModalTypeEnum.RequestApproveReport;
            }
        }

        /// <summary>
        /// Backed by _synchronizeReportCommand and bound in the constructor to
        /// RequestApproveReport.
        /// </summary>
        public ICommand SendReportCommand
        {
            get
            {
                return _synchronizeReportCommand;
            }
            set
            {
                if (Equals(_synchronizeReportCommand, value)) return;
                _synchronizeReportCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Tracking events are sent before validation, so they are recorded even when the request
        /// is refused. The AuthorizationPending check stops a second submission while one is in
        /// flight.
        /// </summary>
        private async Task RequestApproveReport()
        {
            SendRequestApproveReportTrackingEvents();
            if (!Validate() || ReportData.State == ReportStateEnum.AuthorizationPending)
            {
                return;
            }

            ReportData.State = ReportStateEnum.AuthorizationPending;
            ModalType = FloatingModalTypeEnum.None;

            var request = new PutSendReport
            {
                ExternalId = ReportData.ExternalId,
                Cc = !string.IsNullOrWhiteSpace(CC) ? CC.Replace(" ", string.Empty)
                    .Split(',')
                    .Where(x => !string.IsNullOrEmpty(x) && x.IsValidEmailAddress())
                    .ToList() : new List<string>(),
                Comments = Comments ?? string.Empty,
                Language = ProfileManager.GetCultureInfoCode(),
                ElectronicSignatureImage = ElectronicSignatureImage
            };

            // The interim AuthorizationPending state is stored without triggering synchronization.
            using (_synchronizer.CreateNoSynchronizationContext())
            {
                _reportRepository.Update(ReportData);
            }

            // The page is popped before awaiting the service, so the outcome is reported through
            // ModalType, toasts and MessagingCenter rather than through this page's content.
            await Navigation.PopAsync();

            var result = await _reportService.PutRequestApproveReport<BaseApiResponse>(request);
            if (result.StatusCode == HttpStatusCode.OK)
            {
                // On success the CC and comment fields are cleared, and the report is stored as
                // Pending, again without synchronization.
                ModalType = FloatingModalTypeEnum.SubmitReport;
                CC = string.Empty;
                Comments = string.Empty;
                Toast(LiteralsHelper.GetLiteral("ReportPage_RequestSuccessfully"));
                ReportData.State = ReportStateEnum.Pending;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _reportRepository.Update(ReportData);
                }
            }
            else
            {
                // On failure the report returns to Open. The modal text stays empty when the
                // response has no Data, and falls back to the generic error literal when
                // CustomMessage is empty.
                ReportData.State = ReportStateEnum.Open;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _reportRepository.Update(ReportData);
                }

                string customMessageModal = string.Empty;
                if (result.Data != null)
                {
                    if (string.IsNullOrEmpty(result.Data.CustomMessage))
                        customMessageModal = LiteralsHelper.GetLiteral("ReportPage_RequestError");
                    else
                        customMessageModal = result.Data.CustomMessage;
                }

                // The unconfirmed-card-receipts error opens its own modal. Every other failure
                // opens the rejection-reason modal. Both are sent under the "OpenModal" key.
                if (result.Data != null && result.Data.ErrorResponse.HasValue &&
                    result.Data.ErrorResponse.Value == ErrorResponse.GaldetecCardHasNotConfirmedReceipts)
                {
                    MessagingCenter.Send(new OpenModalModel(FloatingModalTypeEnum.ReportWithNotConfimedCardTransactions, customMessageModal), "OpenModal");
                }
                else
                {
                    MessagingCenter.Send(new OpenModalModel(FloatingModalTypeEnum.RejectedReportReason, customMessageModal), "OpenModal");
                }
            }
        }

        /// <summary>
        /// Checks run in order and the first failure wins. The order is: network, then non-empty
        /// rows unless the profile allows empty reviews, then a Synchronized report, then every row
        /// Ready in either reconciliation mode, then every row Synchronized. Last, when an advance
        /// exists, every liquidation needs an exchange rate, and a missing rate opens a modal
        /// instead of a toast.
        /// </summary>
        private bool Validate()
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_WithoutInternet"));
                return false;
            }

            // When _userProfile is null this check is skipped, so an empty list passes.
            if (!MenuItemExpenseData.Any() && _userProfile != null && !_userProfile.AllowReviewReportWithoutReceipts)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ReportWithoutExpenses"));
                return false;
            }

            if (ReportData.SyncState != SynchronizationState.Synchronized)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ReportNotSynchronized"));
                return false;
            }

            if(_userProfile.CardPaymentsReconciliationActive)
            {
                if (MenuItemExpenseData.Any(x => !(x.SummarizedExpense.State == ExpenseStateEnum.Ready)))
                {
                    Toast(LiteralsHelper.GetLiteral("ReportPage_ExpensesNoReady"));
                    return false;
                }
            }
            else
            {
                if(MenuItemExpenseData.Any(x => !(x.SummarizedExpense.State == ExpenseStateEnum.Ready )))
                {
                    Toast(LiteralsHelper.GetLiteral("ReportPage_ExpensesNoReady"));
                    return false;
                }
            }

            if (MenuItemExpenseData.Any(x => x.SummarizedExpense.SyncState != SynchronizationState.Synchronized))
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ExpensesNotSynchronized"));
                return false;
            }

            if (HasAdvance)
            {
                // Relies on reportLiquidations having been loaded, which OnAppearing does before
                // the user can submit.
                if (reportLiquidations.Any(x => x.ExchangeRateLiquidation == null))
                {
                    ModalType = FloatingModalTypeEnum.ReportNeedExchangeRate;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A missing workflow counts as not requiring a signature. For example, electronic
        /// signature enabled with apply-to-all set gives true even when GetWorkflow returns null,
        /// while the digital requirement also needs the workflow's own flag.
        /// </summary>
        private void LoadSignatureRequirements()
        {
            var workflow = _workflowManager.GetWorkflow(ReportData.WorkflowId);

            RequesterDigitalSignatureRequired = _userProfile.DigitalSignatureEnabled && (workflow?.RequesterDigitalSignatureRequired ?? false);
            RequesterElectronicSignatureRequired = _userProfile.ElectronicSignatureEnabled &&
                                                   (_userProfile.ElectronicSignatureApplyToAllWorkflows ||
                                                    (workflow?.RequesterElectronicSignatureRequired ?? false));
        }

        private void ShowReportComment()
        {
            ReportCommentVisibility = !ReportCommentVisibility;
        }

        public ICommand AddExpensesToReportCommand
        {
            get
            {
                return _addExpensesToReportCommand;
            }
            set
            {
                if (Equals(_addExpensesToReportCommand, value)) return;
                _addExpensesToReportCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only Synchronized reports can take new receipts. The current rows and the report period
        /// go along so the next page can show what is already attached.
        /// </summary>
        private async void AddExpensesToReport()
        {
            _trackEventManager.TrackEvent("App - Report - Detail - AddExpenses");
            if (ReportData.SyncState != SynchronizationState.Synchronized)
            {
                Toast(LiteralsHelper.GetLiteral("ReportPage_ReportNotSynchronized"));
                ReportData = _reportRepository.FirstOrDefault(x => x.RepositoryId == ReportData.RepositoryId);
            }
            else
            {
                var navigationParameters = new AddExpensesToReportParameters
                {
                    IsNewReport = false,
                    ReportData = ReportData,
                    StartPeriod = ReportData.StartPeriod,
                    EndPeriod = ReportData.EndPeriod,
                    ExpensesData = MenuItemExpenseData
                };
                await Navigation.PushAsync<AddExpensesToReportViewModel, AddExpensesToReportParameters>(navigationParameters);
            }
        }

        /// <summary>
        /// Rebuilds everything from storage. The report is re-read by RepositoryId, and if it is
        /// gone ReportData becomes null and the old rows stay. The notifications at the end are
        /// raised even without a report.
        /// </summary>
        public void LoadReportExpenses()
        {
            if (ReportData != null)
            {
                ReportData = _reportRepository.FirstOrDefault(i => i.RepositoryId == ReportData.RepositoryId);
                if (ReportData != null)
                {
                    var expenses = _expenseManager
                        .GetReportExpensesCurrentUser(ReportData.IdProfile, ReportData.ReportIdentifier)
                        .Cast<SummarizedExpense>();

                    var mileages = _mileageManager
                        .GetReportMileagesCurrentUser(ReportData.IdProfile, ReportData.ReportIdentifier)
                        .Cast<SummarizedExpense>();

                    // Expenses and mileages are merged and sorted by State, then newest Date, then
                    // highest Id. The result then goes through ListsHelper.DistinctBy keyed on
                    // ExternalId.
                    var receipts = ListsHelper.DistinctBy(expenses.Concat(mileages).OrderBy(x => x.State)
                        .ThenByDescending(y => y.Date)
                        .ThenByDescending(z => z.Id)
                        .AsEnumerable(), i => i.ExternalId);

                    var items = new ObservableCollection<MenuItemSummarizedExpense>();

                    // Categories and payment types are fetched once per rebuild and searched per
                    // row, instead of being queried for each receipt.
                    var categoryItems = _categoryManager.GetCurrentUserAllCategories();
                    var paymentTypeItems = _paymentTypeManager.GetCurrentUserAllPaymentTypes();
                    foreach (var summarizedExpense in receipts)
                    {
                        var category = categoryItems.FirstOrDefault(x =>
                            x.Id == summarizedExpense.CategoryId);
                        var paymentType = paymentTypeItems.FirstOrDefault(x =>
                            x.Id == summarizedExpense.PaymentTypeId);

                        items.Add(new MenuItemSummarizedExpense
                        {
                            SummarizedExpense = summarizedExpense,
                            ShowDoubleLineCategory = summarizedExpense.State != ExpenseStateEnum.Draft
                                                     && _categoryManager.ShouldShowDoubleLineCategory(category),
                            ParentCategoryMenuItem =
                                _categoryManager.GetParentCategory(categoryItems, category)?.Name,
                            SubCategoryMenuItem = category?.Name,
                            CanDeleteItem = IsValidReportByState || ReportData.State == ReportStateEnum.AddedModified || ReportData.State == ReportStateEnum.Modified || ReportData.State == ReportStateEnum.Closed,
                            DeleteCommand = RemoveExpenseCommand,
                            PaymentType = paymentType
                        });
                    }

                    // The list must be assigned before SetNotificationAreaElements, which reads it
                    // to find out-of-period receipts.
                    MenuItemExpenseData = items;
                    SetNotificationAreaElements();
                    // Keeps the caller's base report in step with the stored state. This is a
                    // mutation, so BaseReportData is raised explicitly below.
                    BaseReportData.State = ReportData.State;
                }

                FindReportAdvances();
            }

            OnPropertyChanged(nameof(NotificationAreaElement));
            OnPropertyChanged(nameof(HasAdvance));
            OnPropertyChanged(nameof(EmptyItemExpenses));
            OnPropertyChanged(nameof(CanDelete));
            OnPropertyChanged(nameof(CanAddExpenses));
            OnPropertyChanged(nameof(IsClockVisible));
            OnPropertyChanged(nameof(TotalReportAmount));
            OnPropertyChanged(nameof(BaseReportData));
            IsFirstTime = false;
            RefreshToolbarItems();
        }

        /// <summary>
        /// Filters on both report identifier and profile. With no report, the previous list is
        /// kept.
        /// </summary>
        private void LoadReportLiquidations()
        {
            if (ReportData != null)
            {
                reportLiquidations = _advanceManager.GetReportLiquidationBy(x =>
                        x.ReportId == ReportData.ReportIdentifier && x.IdProfile == ReportData.IdProfile)
                    .ToList();
            }
        }

        /// <summary>
        /// Later rules replace the whole scratch list. The sync state is checked first, then
        /// fast-report or period state, then out-of-period receipts. For example, a report with an
        /// unsynchronized state that is also Modified ends with only the edit-period failure
        /// element.
        /// </summary>
        private void SetNotificationAreaElements()
        {
            if(ReportData.SyncState == SynchronizationState.AddedModified || ReportData.SyncState == SynchronizationState.AddedModifiedSynchronized)
            {
                _notificationAreaElements = new List<NotificationAreaElement>
                {
                    new NotificationAreaElement
                    {
                        NotificationType = NotificationAreaType.SyncReportAddOrUploadFailed,
                        TapActionCommand = new Command(obj => ShowMessage())
                    }
                };
            }
            else if (ReportData.SyncState != SynchronizationState.Synchronized)
            {
                _notificationAreaElements = new List<NotificationAreaElement>
                {
                    new NotificationAreaElement
                    {
                        NotificationType = NotificationAreaType.PendingSynchronization
                    }
                };
            }

            // A fast report in creation always shows the Pending element. The later Pending checks
            // keep it from being replaced by the out-of-period element.
            if (ReportData.CreateFastReport)
            {
                _notificationAreaElements = new List<NotificationAreaElement>
                {
                    new NotificationAreaElement
                    {
                        NotificationType = NotificationAreaType.Pending,
                        Title = LiteralsHelper.GetLiteral("ReportPage_CreatingFastReport")
                    }
                };
            }
            else if (ReportData.State == ReportStateEnum.AddedModified)
            {
                if (!_notificationAreaElements.Any(i => i.NotificationType == NotificationAreaType.Pending))
                {
                    _notificationAreaElements = new List<NotificationAreaElement>
                    {
                        new NotificationAreaElement
                        {
                            NotificationType = NotificationAreaType.FailCreateReportPeriods,
                            Title = LiteralsHelper.GetLiteral("NewReportPage_CanNotCreateReport"),
                            TapActionCommand = new Command(ShowMoreInfoCanCreateReportPeriods)
                        }
                    };
                }
            }
            else if (ReportData.State == ReportStateEnum.Modified)
            {
                if (!_notificationAreaElements.Any(i => i.NotificationType == NotificationAreaType.Pending))
                {
                    _notificationAreaElements = new List<NotificationAreaElement>
                    {
                        new NotificationAreaElement
                        {
                            NotificationType = NotificationAreaType.FailCreateReportPeriods,
                            Title = LiteralsHelper.GetLiteral("NewReportPage_CanNotEditReport"),
                            TapActionCommand = new Command(ShowMoreInfoCanEditReportPeriods)
                        }
                    };
                }
            }

            if (MenuItemExpenseData.Any(i => i.SummarizedExpense.State == ExpenseStateEnum.SurpassReportPeriod) && ReportData.State == ReportStateEnum.Closed)
            {
                if (!_notificationAreaElements.Any(i => i.NotificationType == NotificationAreaType.Pending))
                {
                    _notificationAreaElements = new List<NotificationAreaElement>
                    {
                        new NotificationAreaElement
                        {
                            NotificationType = NotificationAreaType.ExpenseOutReportPeriod,
                            Title = LiteralsHelper.GetLiteral("NewReportPage_ExpensesOutPeriod")
                        }
                    };
                }
            }

            // Publishes the list and resets the scratch, so elements from one call never leak into
            // the next.
            NotificationAreaElement = _notificationAreaElements;
            _notificationAreaElements = new List<NotificationAreaElement>();
        }

        public List<NotificationAreaElement> NotificationAreaElement
        {
            get { return _notificationAreaElement; }
            set
            {
                if (Equals(NotificationAreaElement, value)) return;
                _notificationAreaElement = value;
                OnPropertyChanged();
            }
        }
 
        private void ShowMessage()
        {
            ModalType = FloatingModalTypeEnum.AlertMessageReportUploadFailed;
        }

        public ICommand NavigateToAdvanceResumeCommand
        {
            get => _navigateToAdvanceResumeCommand;
            set
            {
                if (Equals(_navigateToAdvanceResumeCommand, value)) return;
                _navigateToAdvanceResumeCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ShowReportCommentCommand
        {
            get => _reportCommentCommand;
            set
            {
                if (Equals(_reportCommentCommand, value)) return;
                _reportCommentCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand RecoverReportCommand
        {
            get => _recoverReportCommand;
            set
            {
                if (Equals(_recoverReportCommand, value)) return;
                _recoverReportCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Re-checks only the options flag, not the whole CanRecoverReport condition. It follows
        /// the approval pattern: store AuthorizationPending without synchronization, pop, call the
        /// service, then store Recovered or revert to Open.
        /// </summary>
        private async void RecoverReport()
        {
            if (_recoverReportOptions != null && _recoverReportOptions.CanRecoverPendingReport)
            {
                var receive = await ShowNotification(
                LiteralsHelper.GetLiteral("ReportPage_RecoverReport_Title"),
                LiteralsHelper.GetLiteral("ReportPage_RecoverReport_Pending"),
                LiteralsHelper.GetLiteral("ReportPage_RecoverReport_Accept"),
                LiteralsHelper.GetLiteral("ReportProblemPage_Close")
                );

                if (receive)
                {

                    if (!_connectivityManager.IsNetworkAvailable)
                    {
                        Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                        return;
                    }

                    var requestOptions = new PutSendReport
                    {
                        ExternalId = ReportData.ExternalId,
                        Cc = new List<string>(),
                        Comments = string.Empty,
                        Language = ProfileManager.GetCultureInfoCode(),
                    };

                    ReportData.State = ReportStateEnum.AuthorizationPending;

                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _reportRepository.Update(ReportData);
                    }

                    await Navigation.PopAsync();

                    var result = await _reportService.PutRecoverReport<BaseApiResponse>(requestOptions);
                    if (result.StatusCode == HttpStatusCode.OK)
                    {
                        Toast(LiteralsHelper.GetLiteral("ReportPage_RequestSuccessfully"));
                        ReportData.State = ReportStateEnum.Recovered;
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _reportRepository.Update(ReportData);
                        }
                        // After a successful recovery, the alerts for the report and for each
                        // receipt currently listed are removed.
                        _reportManager.RemoveAlerts(ReportData.RepositoryId, MenuItemExpenseData.Select(i => i.SummarizedExpense).Select(i => i.Id));
                    }
                    else
                    {
                        ReportData.State = ReportStateEnum.Open;
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _reportRepository.Update(ReportData);
                        }

                        if (result != null)
                        {
                            // A recovery-disabled error shows the server's own message. Every
                            // other failure shows the generic request error.
                            if (result.Data?.ErrorResponse == ErrorResponse.RecoverReportNotEnabled)
                            {
                                Toast(result.Data.CustomMessage);
                                return;
                            }
                        }

                        Toast(LiteralsHelper.GetLiteral("ReportPage_RequestError"));
                    }
                }
            }
        }

        /// <summary>
        /// Plain editable states always allow edits. Recovered reports need the options and a
        /// RecoveredDate. In RecoveredAndOpen, receipts added before recovery need the approved
        /// option. For example, a receipt added before RecoveredDate depends on that option, while
        /// one added later, or one with no added date (the lifted comparison gives false), is
        /// editable.
        /// </summary>
        private bool CanEditExpense(SummarizedExpense expense)
        {
            if (ReportData != null)
            {
                if (ReportData.State == ReportStateEnum.Open
                    || ReportData.State == ReportStateEnum.Accepted
                    || ReportData.State == ReportStateEnum.AddedModified
                    || ReportData.State == ReportStateEnum.Modified
                    || ReportData.State == ReportStateEnum.Closed)
                    return true;

                if(_recoverReportOptions != null)
                {
                    if(ReportData.RecoveredDate != null)
                    {
                        if (ReportData.State == ReportStateEnum.Recovered)
                        {
                            return _recoverReportOptions.CanEditReceiptFromPending;
                        }

                        if (ReportData.State == ReportStateEnum.RecoveredAndOpen)
                        {
                            return !(expense.AddedReportDate < ReportData.RecoveredDate) || _recoverReportOptions.CanEditReceiptFromApproved;
                        }
                    }
                }                
            }
            return false;
        }

        /// <summary>
        /// Mirrors CanEditExpense with the remove-receipt options. RemoveExpense and
        /// NavigateToExpense both use it.
        /// </summary>
        private bool CanRemoveExpense(SummarizedExpense expense)
        {
            if (ReportData != null)
            {
                if (ReportData.State == ReportStateEnum.Open
                    || ReportData.State == ReportStateEnum.Accepted
                    || ReportData.State == ReportStateEnum.AddedModified
                    || ReportData.State == ReportStateEnum.Modified
                    || ReportData.State == ReportStateEnum.Closed)
                    return true;

                if (_recoverReportOptions != null)
                {
                    if (ReportData.RecoveredDate != null)
                    {
                        if (ReportData.State == ReportStateEnum.Recovered)
                        {
                            return _recoverReportOptions.CanRemoveReceiptFromPending;
                        }

                        if (ReportData.State == ReportStateEnum.RecoveredAndOpen)
                        {
                            return !(expense.AddedReportDate < ReportData.RecoveredDate) || _recoverReportOptions.CanRemoveReceiptFromApproved;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tap action of the notification element shown for AddedModified reports.
        /// </summary>
        private void ShowMoreInfoCanCreateReportPeriods()
        {
            ModalType = FloatingModalTypeEnum.AlertCreateReportOverlapPeriods;
        }

        private void ShowMoreInfoCanEditReportPeriods()
        {
            ModalType = FloatingModalTypeEnum.AlertEditReportOverlapPeriods;
        }

        /// <summary>
        /// Both queries are deferred and evaluated against MenuItemExpenseData when enumerated:
        /// once by the service call and again by the detach loop. A thrown service call shows a
        /// toast and leaves the response null, so nothing more happens.
        /// </summary>
        private async void RemoveExpensesOutPeriod()
        {
            string alertHeader = LiteralsHelper.GetLiteral("NewReportPage_ConfirmQuiteExpensesHeader");
            string alertMessage = LiteralsHelper.GetLiteral("NewReportPage_ConfirmQuiteExpensesBody");
            string accept = LiteralsHelper.GetLiteral("CommonMobileApp_Accept");
            string cancel = LiteralsHelper.GetLiteral("SavedReportsPage_Cancel");
            var foregroundExpenses = await ShowNotification(alertHeader, alertMessage, accept, cancel);
            if (foregroundExpenses)
            {
                if (!_connectivityManager.IsNetworkAvailable)
                {
                    Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                    return;
                }

                var expensesToRemove = MenuItemExpenseData.Where(i => i.SummarizedExpense.State == ExpenseStateEnum.SurpassReportPeriod).Select(i => i.SummarizedExpense);
                ReportData.ExpensesToRemove = expensesToRemove.Select(i => i.ExternalId);

                ApiResult<PostReportResponse> response = null;
                try
                {
                    response = await _reportService.PutRemoveExpenses<PostReportResponse>(ReportData);
                }
                catch (Exception)
                {
                    Toast(LiteralsHelper.GetLiteral("AlertMessage_UploadFailed"));
                }

                if (response != null)
                {
                    if (response.Succeeded)
                    {
                        // After the server accepts, each receipt is detached locally without
                        // synchronization. A report sync then brings the server's view back.
                        foreach (var expense in expensesToRemove)
                        {
                            expense.ReportId = null;
                            if (expense is Expense)
                            {
                                using (_synchronizer.CreateNoSynchronizationContext())
                                {
                                    _expenseRepository.Update((Expense)expense);
                                }
                            }

                            if (expense is Mileage)
                            {
                                using (_synchronizer.CreateNoSynchronizationContext())
                                {
                                    _mileageExpenseRepository.Update((Mileage)expense);
                                }
                            }
                        }
                        _synchronizer.Synchronize<Entities.Report>();
                    }
                    else if (response.Data != null)
                    {
                        if (response.Data.ErrorResponse.HasValue)
                        {
                            switch (response.Data.ErrorResponse.Value)
                            {
                                // Only the in-memory ReportData.State is set to Closed here. The
                                // repository is not updated. Error values other than those listed
                                // show nothing.
                                case ErrorResponse.QuiteExpensesNotEnabled:
                                    Toast(LiteralsHelper.GetLiteral("ReportPage_CanNotRemoveExpense"));
                                    ReportData.State = ReportStateEnum.Closed;
                                    break;
                                case ErrorResponse.None:
                                case ErrorResponse.GenericError:
                                    Toast(LiteralsHelper.GetLiteral("ReportPage_RequestError"));
                                    break;
                            }
                        }
                    }
                }
            }
        }

        public ICommand EditHeaderPeriodCommand
        {
            get => _editHeaderPeriodCommand;
            set
            {
                if (Equals(_editHeaderPeriodCommand, value)) return;
                _editHeaderPeriodCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Closes the floating modal first. It always passes true for period editing, unlike
        /// NavigateToEditReport, which computes the value.
        /// </summary>
        private async void EditHeaderPeriod()
        {
            ModalType = FloatingModalTypeEnum.None; //To Quit FloatingModal

            if (ReportData != null)
            {
                await Navigation.PushAsync<EditReportViewModel, EditReportParameters>(
                    new EditReportParameters()
                    {
                        Report = ReportData,
                        CandEditReportPeriods = true
                    });
            }
 
        }

        /// <summary>
        /// Requires the profile's CanDeleteReport. Open, AddedModified, Modified and Closed
        /// reports, and Recovered ones when the pending-delete option allows it, show the bin.
        /// Accepted or Rejected show it only when DeleteReportsMode is not none. For example, a
        /// Pending report gives false.
        /// </summary>
        private bool ShowBin()
        {
            if(ReportData != null && _userProfile.CanDeleteReport)
            {
                if(ReportData.State != ReportStateEnum.Open && !(
                    (ReportData.State == ReportStateEnum.Recovered && (_recoverReportOptions?.CanDeleteReportFromPending ?? false)) ||
                    ReportData.State == ReportStateEnum.AddedModified ||
                    ReportData.State == ReportStateEnum.Modified ||
                    ReportData.State == ReportStateEnum.Closed))
                {
                    return (ReportData.State == ReportStateEnum.Accepted ||
                            ReportData.State == ReportStateEnum.Rejected ||
                            ReportData.State == ReportStateEnum.Recovered && (_recoverReportOptions?.CanDeleteReportFromPending ?? false)) &&
                        _userProfile.DeleteReportsMode != DeleteReportsMode.none;
                }
                return true;
            }
            return false;
        }

        public ICommand RemoveExpensesOutPeriodCommand
        {
            get => _removeExpensesOutPeriodCommand;
            set
            {
                if (Equals(_removeExpensesOutPeriodCommand, value)) return;
                _removeExpensesOutPeriodCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ShowOverlapingReportsCommand
        {
            get => _showOverlapingReportsCommand;
            set
            {
                if (Equals(_showOverlapingReportsCommand, value)) return;
                _showOverlapingReportsCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Closes the floating modal before opening the list of reports whose periods overlap this
        /// one.
        /// </summary>
        private async void ShowOverlapingReports()
        {
            ModalType = FloatingModalTypeEnum.None; //To Quit FloatingModal

            if (ReportData != null)
            {
                await Navigation.PushAsync<OverlapedReportsViewModel, OverlapedReportParameters>(
                         new OverlapedReportParameters()
                         {
                             Report = ReportData
                         }
                );
            }   
        }

        public ICommand UndoReportChangesCommand
        {
            get
            {
                return _undoReportChangesCommand;
            }
            set
            {
                if (Equals(_undoReportChangesCommand, value)) return;
                _undoReportChangesCommand = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The report is marked AddedSynchronized locally without synchronization, and the
        /// notification area is recomputed from that state. The service call's result is not
        /// observed here, and a report sync follows only when online.
        /// </summary>
        private void UndoReportChanges()
        {
            ModalType = FloatingModalTypeEnum.None; //To Quit FloatingModal

            Toast(LiteralsHelper.GetLiteral("CommonMobileApp_Undo"));

            using (_synchronizer.CreateNoSynchronizationContext())
            {
                ReportData.SyncState = SynchronizationState.AddedSynchronized;
                _reportRepository.Update(ReportData);
            }
            SetNotificationAreaElements();
            _reportService.UndoReportChanges(ReportData.ExternalId);
            if (_connectivityManager.IsNetworkAvailable)
            {
                _synchronizer.Synchronize<Entities.Report>();
            }
        }

        /// <summary>
        /// Requires the profile's periods flag. Modified is allowed here, although CanEditHeader
        /// does not allow it. Recovered states follow the header options, and every other state,
        /// such as AddedModified or Pending, gives false.
        /// </summary>
        private bool CanEditReportPeriods()
        {
            if (ReportData != null && _userProfile.HasReportsGaldetecPeriods)
            {
                var state = ReportData.State;
                switch(state)
                {
                    case ReportStateEnum.Open:
                    case ReportStateEnum.Accepted:
                    case ReportStateEnum.Modified:
                    case ReportStateEnum.Closed:
                        return true;
                    case ReportStateEnum.Recovered:
                        return _recoverReportOptions?.CanEditHeaderFromPending ?? false;
                    case ReportStateEnum.RecoveredAndOpen:
                        return _recoverReportOptions?.CanEditHeaderFromApproved ?? false;
                    default:
                        return false;
                }                
            }
            return false;
        }

        /// <summary>
        /// Only date parts are compared, and a missing date becomes DateTime.MinValue. For example,
        /// a missing EndPeriod makes any dated receipt count as out of period, and a missing
        /// receipt date is out of period unless StartPeriod is missing too.
        /// </summary>
        private bool IsExpenseOutOfPeriod(SummarizedExpense expense)
        {
            if (expense.Date.GetValueOrDefault().Date < ReportData.StartPeriod.GetValueOrDefault().Date ||
                expense.Date.GetValueOrDefault().Date > ReportData.EndPeriod.GetValueOrDefault().Date)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The CC and comments events fire only for non-blank text. The modal event always fires.
        /// </summary>
        private void SendRequestApproveReportTrackingEvents()
        {
            if (!string.IsNullOrWhiteSpace(CC))
            {
                _trackEventManager.TrackEvent("App - Report - Detail - WithCopyTo");
            }

            if (!string.IsNullOrWhiteSpace(Comments))
            {
                _trackEventManager.TrackEvent("App - Report - Detail - Comments");
            }

            _trackEventManager.TrackEvent("App - Report - Detail - RequestApproval (Modal)");
        }
    }
}
