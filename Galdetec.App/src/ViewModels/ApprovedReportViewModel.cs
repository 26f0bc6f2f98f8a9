/*
 * Shows a read-only approved report: the expenses and mileages stored locally for it, whether it
 * has linked advances, and its total and clock indicators. It lets the user open items, refresh,
 * or ask the server to recover the report back into progress. The constructor reads the active
 * profile and its recover options once. Initialize must then receive a Report so that
 * BaseReportData and ApprovedReportData are set, and OnAppearing reloads the report and rebuilds
 * the expense list each time the page shows. Recovery first marks the report pending locally, pops
 * the page and calls the report service, then stores either the in-progress or the approved state.
 */
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Resources;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.ViewModels.PerDiem;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// ReportParameters arrive through Initialize, and until a Report has been passed there, the
    /// report properties stay null and the loading and advance lookups skip their work.
    /// </summary>
    public class ApprovedReportViewModel : GaldetecBaseViewModel, Core.ViewModels.IParametizableViewModel<ReportParameters>
    {
        private readonly ISynchronizer _synchronizer;
        private readonly IReportService _reportService;
        private readonly IReportRepository _reportRepository;
        private readonly IRecoverReportOptionsRepository _recoverReportOptionsRepository;
        private readonly IConnectivityManager _connectivityManager;
        private readonly ICategoryManager _categoryManager;
        private readonly ITimeHandler _timeHandler;
        private readonly IAdvanceManager _advanceManager;
        private readonly IPaymentTypeManager _paymentTypeManager;
        private readonly IExpenseManager _expenseManager;
        private readonly IMileageManager _mileageManager;
        /// <summary>
        /// Active profile, read once in the constructor. It supplies the profile id for the recover
        /// options and the advance lookup, and CanRecoverReport reads its DigitalSignatureEnabled
        /// flag.
        /// </summary>
        protected Profile _userProfile;
        /// <summary>
        /// Recover options for the active profile, or null when none is stored for that profile id.
        /// Null makes CanRecoverReport false and makes RecoverReport return without doing anything.
        /// </summary>
        protected RecoverReportOptions _recoverReportOptions;

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                if (isRefreshing == value) return;
                isRefreshing = value;
                OnPropertyChanged();
            }
        }

        private BaseReport baseReportData;
        public BaseReport BaseReportData
        {
            get => baseReportData;
            set
            {
                // IsClockVisible and TotalReportAmount are computed from this report, so both are
                // re-raised whenever a different instance is assigned.
                if (Equals(baseReportData, value)) return;
                baseReportData = value;
                OnPropertyChanged(nameof(IsClockVisible));
                OnPropertyChanged(nameof(TotalReportAmount));
                OnPropertyChanged();
            }
        }

        private Report approvedReportData;
        public Report ApprovedReportData
        {
            get => approvedReportData;
            set
            {
                // Only assigning a different instance raises CanRecoverReport and IsRecovered.
                // Changing State on the current object, as RecoverReport does, does not pass
                // through this setter.
                if (Equals(approvedReportData, value)) return;
                approvedReportData = value;
                OnPropertyChanged(nameof(CanRecoverReport));
                OnPropertyChanged(nameof(IsRecovered));
                OnPropertyChanged();
            }
        }
        
        private ObservableCollection<MenuItemSummarizedExpense> expenseData;
        public ObservableCollection<MenuItemSummarizedExpense> ExpenseData
        {
            get => expenseData;
            set
            {
                // The comparison is by reference, so each load, which builds a new collection,
                // always raises the notification.
                if (Equals(ExpenseData, value))
                    return;
                expenseData = value;
                OnPropertyChanged(nameof(ExpenseData));
            }
        }

        private bool hasAdvance;
        public bool HasAdvance
        {
            get => hasAdvance;
            set
            {
                if (hasAdvance == value) return;
                hasAdvance = value;
                // ShowArrow simply mirrors this flag, so its notification is raised here as well.
                OnPropertyChanged(nameof(ShowArrow));
                OnPropertyChanged();
            }
        }

        public bool IsClockVisible => BaseReportData != null && BaseReportData.ShowClock;

        /// <summary>
        /// Falls back to the literal "0.00" while no report has been set.
        /// </summary>
        public string TotalReportAmount => BaseReportData != null ? BaseReportData.AmmountStr : "0.00";

        private MenuItemSummarizedExpense _selectedExpenseData;
        public MenuItemSummarizedExpense SelectedExpenseData
        {
            get => _selectedExpenseData;
            set
            {
                // Selecting the same item again is ignored by this check, so the selection must be
                // cleared before the same expense can reopen.
                if (Equals(_selectedExpenseData, value))
                    return;
                _selectedExpenseData = value;
                OnPropertyChanged();

                // A non-null selection immediately starts navigation to that item's detail page,
                // while setting null only clears the selection.
                if (_selectedExpenseData != null)
                {
                    NavitageToExpense(value);
                }
            }
        }

        /// <summary>
        ///  F0019 Puede Recuperar el informe
        /// </summary>
        public bool CanRecoverReport => _recoverReportOptions != null && 
                                        _recoverReportOptions.CanRecoverApprovedReport && 
                                        ApprovedReportData != null && 
                                        !_userProfile.DigitalSignatureEnabled && 
                                        ApprovedReportData.State == ReportStateEnum.Approved;

        /// <summary>
        ///  F0021 informe recuperado (En Progreso)
        /// </summary>
        public bool IsRecovered => ApprovedReportData != null && (ApprovedReportData.State == ReportStateEnum.NotReady || ApprovedReportData.State == ReportStateEnum.NotFinished);

        /// <summary>
        /// Exposed separately from HasAdvance so the view can bind the arrow to it, and it is kept
        /// in sync by the HasAdvance setter.
        /// </summary>
        public bool ShowArrow => HasAdvance;

        private List<NotificationAreaElement> notificationAreaElement;
        public List<NotificationAreaElement> NotificationAreaElement
        {
            get => notificationAreaElement;
            set
            {
                if (Equals(NotificationAreaElement, value))
                    return;
                notificationAreaElement = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The command properties are assigned once in the constructor, and their setters only
        /// raise change notification.
        /// </summary>
        private ICommand navigateToAdvanceResumeCommand;
        public ICommand NavigateToAdvanceResumeCommand
        {
            get => navigateToAdvanceResumeCommand;
            set
            {
                if (Equals(navigateToAdvanceResumeCommand, value))
                    return;
                navigateToAdvanceResumeCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand refreshCommand;
        public ICommand RefreshCommand
        {
            get => refreshCommand;
            set
            {
                if (Equals(refreshCommand, value))
                    return;
                refreshCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand recoverReportCommand;
        public ICommand RecoverReportCommand
        {
            get => recoverReportCommand;
            set
            {
                if (Equals(recoverReportCommand, value))
                    return;
                recoverReportCommand = value;
                OnPropertyChanged();
            }
        }
        
        private ICommand showReportDetailCommand;
        public ICommand ShowReportDetailCommand
        {
            get => showReportDetailCommand;
            set
            {
                if (Equals(showReportDetailCommand, value))
                    return;
                showReportDetailCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor builds the commands and reads the active profile and its recover options
        /// straight away, so a profile must be active when this view model is created.
        /// </summary>
        public ApprovedReportViewModel(IConnectivityManager connectivityManager,
            ISynchronizer synchronizer,
            IReportRepository reportRepository,
            ICategoryManager categoryManager,
            IProfileManager profileManager,
            IReportService reportService,
            IRecoverReportOptionsRepository recoverReportOptionsRepository,
            ITimeHandler timeHandler,
            IAdvanceManager advanceManager,
            IPaymentTypeManager paymentTypeManager,
            IExpenseManager expenseManager,
            IMileageManager mileageManager) : base(profileManager)
        {
            _synchronizer = synchronizer;
            _reportService = reportService;
            _connectivityManager = connectivityManager;
            _synchronizer = synchronizer;
            _reportRepository = reportRepository;
            _recoverReportOptionsRepository = recoverReportOptionsRepository;
            _categoryManager = categoryManager;
            _timeHandler = timeHandler;
            _advanceManager = advanceManager;
            _paymentTypeManager = paymentTypeManager;
            _expenseManager = expenseManager;
            _mileageManager = mileageManager;

            // Each async lambda wraps a Task-returning method so that a Command can start it,
            // while RefreshCommand runs its synchronous method directly.
            NavigateToAdvanceResumeCommand = new Command(async () => 
                await NavigateToAdvanceResum());
            RefreshCommand = new Command(Refresh);
            RecoverReportCommand = new Command(async () => await RecoverReport());
            ShowReportDetailCommand = new Command(async () => await NavigateToShowReportDetail());
            _userProfile = ProfileManager.GetActiveProfile();
            // Options are matched by profile id, and when several match, FirstOrDefault takes the
            // first one.
            _recoverReportOptions = _recoverReportOptionsRepository.FirstOrDefault(i => i.IdProfile == _userProfile.IdProfile);
        }

        public void Initialize(ReportParameters parameters)
        {
            // Only a Report subtype is accepted, and any other BaseReport leaves the view model
            // unchanged. The same object is assigned to both properties, so they start as one
            // instance.
            if(parameters.BaseReport is Report report)
            {
                BaseReportData = parameters.BaseReport;
                ApprovedReportData = report;
                // Advances are looked up once here rather than on each appearance.
                FindReportAdvances();
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The expense list is rebuilt every time the page appears, so changes made by
            // synchronization or by other pages show up on return.
            LoadApprovedReportExpenses();
        }

        private async Task NavigateToShowReportDetail()
        {
            // The report is re-read from the repository by RepositoryId so that the detail page
            // gets the stored copy. If nothing matches, ApprovedReportData becomes null and the
            // detail page receives null.
            ApprovedReportData = _reportRepository.FirstOrDefault(x => x.RepositoryId == ApprovedReportData.RepositoryId);

            await Navigation.PushAsync<ReportDetailViewModel, EditReportParameters>(
                EditReportParametersBuilder(ApprovedReportData));
        }

        private EditReportParameters EditReportParametersBuilder(Report approvedReport)
        {
            // IsEditable is false, so the detail page opens in read-only mode, consistent with an
            // approved report.
            return new EditReportParameters()
            {
                Report = approvedReport,
                IsEditable = false
            };
        }

        private void FindReportAdvances()
        {
            // Without a profile or a report nothing is queried, and HasAdvance keeps its previous
            // value, which is false on a fresh instance.
            if (_userProfile != null && BaseReportData != null)
            {
                // Advances are fetched by profile id and report ExternalId, with the two boolean
                // arguments passed as false. HasAdvance becomes true when at least one is
                // returned.
                var advances = _advanceManager.GetAdvancesByReportId(_userProfile.IdProfile, BaseReportData.ExternalId, false, false);
                HasAdvance = advances != null && advances.Any();
            }
        }

        private void LoadApprovedReportExpenses()
        {
            if (BaseReportData != null)
            {
                // The lookup matches the ExternalId of ApprovedReportData but accepts only a
                // stored copy that is still in the Approved state. Otherwise the current
                // BaseReportData is kept, so a report that has already moved to another state
                // still lists its items.
                var report = _reportRepository.FirstOrDefault(i => i.ExternalId == ApprovedReportData.ExternalId && i.State == ReportStateEnum.Approved);
                if (report != null)
                {
                    BaseReportData = report;
                }

                // Expenses and mileages are both fetched by the report's profile id and
                // ReportIdentifier, then cast to SummarizedExpense so they can be merged into one
                // list.
                var expenses = _expenseManager.GetReportExpensesCurrentUser(BaseReportData.IdProfile, BaseReportData.ReportIdentifier).Cast<SummarizedExpense>();
                var mileages = _mileageManager.GetReportMileagesCurrentUser(BaseReportData.IdProfile, BaseReportData.ReportIdentifier).Cast<SummarizedExpense>();
                
                // The merged list is sorted by State, then newest Date, then highest Id. For
                // example, two items with the same state and date and ids 7 and 9 end up with 9
                // first. ListsHelper.DistinctBy then reduces the list by ExternalId.
                var expenseList = ListsHelper.DistinctBy(expenses
                                    .Concat(mileages)
                                    .OrderBy(x => x.State)
                                    .ThenByDescending(y => y.Date)
                                    .ThenByDescending(z => z.Id)
                                    , i => i.ExternalId).AsEnumerable();
                var menuItemSummarizedExpenseObservableCollectionTemp = new ObservableCollection<MenuItemSummarizedExpense>();

                // Categories and payment types are fetched once before the loop, so each item is
                // resolved against in-memory lists instead of a new query per item.
                IEnumerable<Category> allCategories = _categoryManager.GetCurrentUserAllCategories();
                IEnumerable<PaymentType> allPaymentTypes = _paymentTypeManager.GetCurrentUserAllPaymentTypes();

                foreach (var item in expenseList)
                {
                    // A category or payment id with no match yields null. The null-conditional
                    // accesses then leave the names null, and GetParentCategory and
                    // ShouldShowDoubleLineCategory receive that null category.
                    Category subCategoryUsed = allCategories.FirstOrDefault(x => x.Id == item.CategoryId);
                    PaymentType paymentTypeUsed = allPaymentTypes.FirstOrDefault(x => x.Id == item.PaymentTypeId);
                    Category parentCategory = _categoryManager.GetParentCategory(allCategories, subCategoryUsed);
                    menuItemSummarizedExpenseObservableCollectionTemp.Add(new MenuItemSummarizedExpense()
                    {
                        SummarizedExpense = item,
                        ShowDoubleLineCategory = _categoryManager.ShouldShowDoubleLineCategory(subCategoryUsed),
                        ParentCategoryMenuItem = parentCategory?.Name,
                        SubCategoryMenuItem = subCategoryUsed?.Name,
                        PaymentType = paymentTypeUsed,
                    });
                }

                // Replacing the whole collection raises a single ExpenseData notification instead
                // of one per added item.
                ExpenseData = new ObservableCollection<MenuItemSummarizedExpense>(menuItemSummarizedExpenseObservableCollectionTemp);
            }

            // These are raised even when no report was set, or when the repository lookup returned
            // the same instance and the setter therefore stayed silent.
            OnPropertyChanged(nameof(IsClockVisible));
            OnPropertyChanged(nameof(TotalReportAmount));
            IsFirstTime = false;
        }

        private async Task NavitageToExpense(MenuItemSummarizedExpense selectedItemExpenseData)
        {
            // Every flag is set for review only, with no edit, removal or reconciliation undo,
            // because the report is approved.
            var selectedExpenseData = selectedItemExpenseData.SummarizedExpense;
            var parameters = new ExpenseParameters()
            {
                RepositoryId = selectedExpenseData.Id,
                IsReview = true,
                CanEdit = false,
                CanRemove = false,
                ReportExternalId = ApprovedReportData.ExternalId,
                CanUndoReconciliationInReport = false
            };

            // Mileage and Expense are checked separately, so an item that is neither type opens no
            // page.
            if (selectedExpenseData is Mileage)
            {
                await Navigation.PushAsync<MileageExpenseViewModel, ExpenseParameters>(parameters);
            }

            if (selectedExpenseData is Expense expense)
            {
                // A null ExpenseTypeId counts as Standard and opens the regular expense page. Only
                // an explicit PerDiem type opens the per diem wizard.
                if ((expense.ExpenseTypeId ?? (int)ExpenseTypeEnum.Standard) == (int)ExpenseTypeEnum.PerDiem)
                {
                    await Navigation.PushAsync<PerDiemWizardViewModel, ExpenseParameters>(parameters);
                }
                else
                {
                    await Navigation.PushAsync<ExpenseViewModel, ExpenseParameters>(parameters);
                }
            }
        }

        private async Task NavigateToAdvanceResum()
        {
            // Nothing happens unless FindReportAdvances found at least one advance for this
            // report.
            if (HasAdvance)
            {
                await Navigation.PushAsync<AdvanceResumeViewModel, AdvanceDetailParameters>(new AdvanceDetailParameters()
                {
                    ReportId = BaseReportData.ExternalId
                });
            }
        }

        private void Refresh()
        {
            IsRefreshing = true;
            // When offline, the spinner is cleared at once and a toast is shown, so no
            // synchronization starts.
            if (!_connectivityManager.IsNetworkAvailable)
            {
                IsRefreshing = false;
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                return;
            }

            // Expense synchronization is started first, and only the report synchronization
            // callback clears IsRefreshing, whatever the result it reports.
            _synchronizer.SynchronizeAll("expense");
            _synchronizer.SynchronizeAll("report", result => IsRefreshing = false);
        }

        private async Task RecoverReport()
        {
            // The recover options are checked again here, and this method also runs the
            // confirmation flow for any report it is given.
            if (_recoverReportOptions != null && _recoverReportOptions.CanRecoverApprovedReport)
            {
                var result = await ShowNotification(
                    LiteralsHelper.GetLiteral("ReportPage_RecoverReport_Title"),
                    LiteralsHelper.GetLiteral("ReportPage_RecoverReport_Approved"),
                    LiteralsHelper.GetLiteral("ReportPage_RecoverReport_Accept"),
                    LiteralsHelper.GetLiteral("ReportProblemPage_Close"));

                // The result is true only when the user picks the accept option. Connectivity is
                // checked only after confirmation, so an offline user still sees the dialog first.
                if (result)
                {
                    if (!_connectivityManager.IsNetworkAvailable)
                    {
                        Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                        return;
                    }

                    // The request carries the report ExternalId, an empty Cc list, empty comments
                    // and the profile's culture code.
                    PutSendReport putSendReport = new PutSendReport();
                    putSendReport.ExternalId = ApprovedReportData.ExternalId;
                    putSendReport.Cc = new List<string>();
                    putSendReport.Comments = string.Empty;
                    putSendReport.Language = ProfileManager.GetCultureInfoCode();

                    // Before the server call, the report is stored as PendingRecoveryApproval with
                    // the current UTC time. The write is wrapped in the synchronizer's
                    // no-synchronization context, which the using block disposes right after the
                    // single Update.
                    ApprovedReportData.State = ReportStateEnum.PendingRecoveryApproval;
                    ApprovedReportData.RecoveredDate = _timeHandler.GetUTCDate();
                    using (var noSynchronization = _synchronizer.CreateNoSynchronizationContext())
                        _reportRepository.Update(ApprovedReportData);

                    // The page is popped before the service call, so the outcome is reported only
                    // by toast and by the stored state, not on this page.
                    await Navigation.PopAsync();

                    // The service call is awaited after the pop, and the stored report is updated
                    // with whichever outcome it returns.
                    var result1 = await _reportService.PutRecoverReport<BaseApiResponse>(putSendReport);
                    
                    if (result1.StatusCode == HttpStatusCode.OK)
                    {
                        Toast(LiteralsHelper.GetLiteral("ReportPage_RequestSuccessfully"));

                        var expensesAssociatedToReport = ExpenseData.Where(i => i.GetType() == typeof(Expense)).Cast<Expense>();

                        var mileagesAssociatedToReport = ExpenseData.Where(i => i.GetType() == typeof(Mileage)).Cast<Mileage>();

                        // On success the report moves to NotFinished, one of the two states
                        // IsRecovered treats as recovered, and RecoveredDate takes the time of
                        // this response.
                        ApprovedReportData.State = ReportStateEnum.NotFinished;

                        ApprovedReportData.RecoveredDate = _timeHandler.GetUTCDate();

                        using (var noSynchronization = _synchronizer.CreateNoSynchronizationContext())
                            _reportRepository.Update(ApprovedReportData);
                    }
                    else
                    {
                        // On failure the pending write is undone by restoring Approved and
                        // clearing RecoveredDate, so the report appears approved again.
                        ApprovedReportData.State = ReportStateEnum.Approved;
                        ApprovedReportData.RecoveredDate = null;

                        using (var noSynchronization = _synchronizer.CreateNoSynchronizationContext())
                            _reportRepository.Update(ApprovedReportData);

                        // A custom error from the service is shown with its own message. Any other
                        // failure shows the generic request error literal.
                        if (result1?.Data?.ErrorResponse == ErrorResponse.ErrorCustom)
                        {
                            Toast(result1.Data.CustomMessage);
                        }
                        else
                        {
                            Toast(LiteralsHelper.GetLiteral("ReportPage_RequestError"));
                        }
                    }

                    putSendReport = null;
                }
            }
        }
    }
}
