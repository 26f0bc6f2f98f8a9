/*
 * Backs the saved-expenses list screen: it merges the current user's expenses and mileage records,
 * filters and sorts them, and, when no filter is active, splits them into a processing group and a
 * finished group. LoadData rebuilds the list and is triggered from many places: appearing,
 * synchronization and upload events, MessagingCenter messages, deletion, file upload and returning
 * from the background. Between loads it keeps each expense's previous state so that a change from
 * PENDING_AI to PROCESSED can be shown as an upload animation and a snackbar. The same class also
 * handles quick capture through the camera or a picked PDF, deletion, and navigation to the right
 * editor. It also shows the timed snackbars for reconciliation, per-diem and delegation results.
 */
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services;
using Galdetec.App.ViewModels.NavigationParameters;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ToastNotificationType = Galdetec.App.Core.Helpers.ToastNotificationType;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.ViewModels
{
    public class SavedExpensesViewModel : GaldetecBaseViewModel, IParametizableViewModel<SavedExpensesParameters>
    {
        /// <summary>
        /// The user profile is reloaded from ProfileManager on activation, on capture when it is
        /// null, and at the start of every LoadData, so the other methods read it as the current
        /// profile.
        /// </summary>
        public Profile UserProfile
        {
            get { return _userProfile; }
            set
            {
                if (Equals(_userProfile, value))
                {
                    return;
                }

                _userProfile = value;
                OnPropertyChanged();
            }
        }

        private readonly IExpenseRepository _expenseRepository;
        private readonly IMileageExpenseRepository _mileageExpenseRepository;
        private readonly IExpenseManager _expenseManager;
        private readonly IMileageManager _mileageManager;
        private readonly ISynchronizer _synchronizer;
        private readonly ITicketStateTracker _tracker;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IImageUploadManager _imageUploadManager;
        private readonly IMediaPicker _mediaPicker;
        private readonly IExpenseFilterManager _expenseFilterManager;
        private readonly ICapturesManager _capturesManager;
        private readonly ICategoryManager _categoryManager;
        private readonly INPSManager _NPSManager;
        private readonly ITimeHandler _timeHandler;
        private readonly ISecureManager _secureManager;
        private readonly IPaymentTypeManager _paymentTypeManager;
        private readonly IReportManager _reportManager;
        private readonly IDelegationManager _delegationManager;

        /// <summary>
        /// Holds the file paths already handed to SaveCapture. CaptureImage uses it to ignore a
        /// second capture event for the same path, and OnDisappearing resets it.
        /// </summary>
        private List<string> _capturedExpenses;
        /// <summary>
        /// Guards CaptureExpense against a second tap starting a parallel capture. It is cleared on
        /// every exit path before the camera is opened.
        /// </summary>
        private bool _isCapturing;
        /// <summary>
        /// Set to true for the duration of CaptureExpense. While it is set, the
        /// ComeBackFromBackground handler skips its reload.
        /// </summary>
        private bool _comesFromCamera;
        /// <summary>
        /// Pairs each expense Id with its state from the previous LoadData. ShouldShowAnimation
        /// compares against it to detect transitions.
        /// </summary>
        private List<KeyValuePair<int, ExpenseStateEnum>> _previousStates;
        private DateTime _initializationDateTime;
        /// <summary>
        /// Becomes true once any pending expense or fresh upload is animated. Only the
        /// AnimationFinished message clears it, so items whose previous state was pending keep
        /// animating until then.
        /// </summary>
        private bool _isAnimationRunning;
        /// <summary>
        /// Id of the last expense detected as newly processed. The uploads snackbar action opens
        /// this expense.
        /// </summary>
        private int? _lastSummarizedExpenseUploadedId;
        /// <summary>
        /// Re-entrancy flag for LoadData. A call made while a load is still running returns at
        /// once.
        /// </summary>
        private bool isLoadingData;

        private Profile _userProfile;
        private bool _useInternalCameraPrivate;
        /// <summary>
        /// Set in LoadData to true only on Android and only when the profile requires the in-app
        /// camera. CaptureExpense then pushes the custom camera page instead of the media picker.
        /// </summary>
        private bool _useInternalCamera
        {
            get { return _useInternalCameraPrivate; }

            set
            {
                if (_useInternalCameraPrivate == value)
                {
                    return;
                }

                _useInternalCameraPrivate = value;
                OnPropertyChanged();
            }
        }

        private bool _isFirstTime;

        public bool IsFirstTime
        {
            get { return _isFirstTime; }
            set
            {
                if (_isFirstTime == value)
                    return;

                _isFirstTime = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<object> _menuItemExpenseData;
        /// <summary>
        /// The list source holds either IGrouping objects or plain MenuItemSummarizedExpense items,
        /// depending on IsGrouped, which is why it is typed as object. Assigning it also raises
        /// change notifications for EmptyItemExpenses and HasExpenseData, because both are computed
        /// from it.
        /// </summary>
        public ObservableCollection<object> MenuItemExpenseData
        {
            get { return _menuItemExpenseData; }
            set
            {
                if (Equals(MenuItemExpenseData, value))
                {
                    return;
                }

                _menuItemExpenseData = value;
                OnPropertyChanged("EmptyItemExpenses");
                OnPropertyChanged("HasExpenseData");
                OnPropertyChanged();
            }
        }

        private SummarizedExpense _selectedExpenseData;
        /// <summary>
        /// Selecting a non-null expense navigates at once. NavigateToExpense may set this back to
        /// null for states that cannot be opened, which leaves the selection clear.
        /// </summary>
        public SummarizedExpense SelectedExpenseData
        {
            get { return _selectedExpenseData; }
            set
            {
                if (Equals(_selectedExpenseData, value))
                {
                    return;
                }

                _selectedExpenseData = value;
                OnPropertyChanged();

                if (_selectedExpenseData != null)
                {
                    NavigateToExpense(value);
                }
            }
        }

        private MenuItemSummarizedExpense _lastSelectedMenuItemExpenseData;
        private MenuItemSummarizedExpense _selectedMenuItemExpenseData;

        /// <summary>
        /// Placeholder rows, the fake empty item and the fake refreshing item, are ignored here, so
        /// tapping them never navigates. Only real rows are remembered in
        /// _lastSelectedMenuItemExpenseData.
        /// </summary>
        public MenuItemSummarizedExpense SelectedMenuItemExpenseData
        {
            get { return _selectedMenuItemExpenseData; }
            set
            {
                if (Equals(_selectedMenuItemExpenseData, value))
                {
                    return;
                }

                _selectedMenuItemExpenseData = value;
                OnPropertyChanged();

                if (_selectedMenuItemExpenseData != null && !_selectedMenuItemExpenseData.IsFakeEmptyItem && !_selectedMenuItemExpenseData.IsFakeRefreshingExpensesItem)
                {
                    _lastSelectedMenuItemExpenseData = value;
                    NavigateToExpense(value.SummarizedExpense);
                }
            }
        }

        /// <summary>
        /// True when the collection is null or has no entries. A grouped list always has at least
        /// one group, because LoadData adds fake items, so an empty result only happens in the
        /// ungrouped or no-data case.
        /// </summary>
        public bool EmptyItemExpenses => MenuItemExpenseData == null || !MenuItemExpenseData.Any();
        public bool HasExpenseData => MenuItemExpenseData.Any();



        private bool _ocultarMenu;
        public bool ShowMenu
        {
            get { return _ocultarMenu; }
            set
            {
                if (_ocultarMenu == value)
                {
                    return;
                }

                _ocultarMenu = value;
                OnPropertyChanged();
            }
        }

        private bool _isRefreshing;

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Counts how many uploads snackbars are currently waiting on their close timer.
        /// CloseSnackbarUploads uses the count so that an older timer does not hide a newer
        /// snackbar.
        /// </summary>
        private int? _snackbarsActive = 0;
        private bool _isSnackbarUploadsOpen;
        public bool IsSnackbarUploadsOpen
        {
            get
            {
                return _isSnackbarUploadsOpen;
            }
            set
            {
                if (_isSnackbarUploadsOpen == value)
                    return;

                _isSnackbarUploadsOpen = value;
                OnPropertyChanged();
            }
        }

        private bool _isSnackbarBankMovementOpen;
        public bool IsSnackbarBankMovementOpen
        {
            get
            {
                return _isSnackbarBankMovementOpen;
            }
            set
            {
                if (_isSnackbarBankMovementOpen == value)
                    return;

                _isSnackbarBankMovementOpen = value;
                OnPropertyChanged();
            }
        }

        private string _snackBarBankMovementMessage;
        public string SnackBarBankMovementMessage
        {
            get
            {
                return _snackBarBankMovementMessage;
            }
            set
            {
                if (string.Equals(_snackBarBankMovementMessage, value, StringComparison.Ordinal))
                    return;

                _snackBarBankMovementMessage = value;
                OnPropertyChanged();
            }
        }

        private bool _isSnackbarPerDiemOpen;
        public bool IsSnackbarPerDiemOpen
        {
            get
            {
                return _isSnackbarPerDiemOpen;
            }
            set
            {
                if (_isSnackbarPerDiemOpen == value)
                    return;

                _isSnackbarPerDiemOpen = value;
                OnPropertyChanged();
            }
        }

        private string _snackBarPerdiemMessage;
        public string SnackBarPerdiemMessage
        {
            get
            {
                return _snackBarPerdiemMessage;
            }
            set
            {
                if (string.Equals(_snackBarPerdiemMessage, value, StringComparison.Ordinal))
                    return;

                _snackBarPerdiemMessage = value;
                OnPropertyChanged();
            }
        }

        private bool _isSnackbarDelegationFinishedOpen;
        public bool IsSnackbarDelegationFinishedOpen
        {
            get
            {
                return _isSnackbarDelegationFinishedOpen;
            }
            set
            {
                if (_isSnackbarDelegationFinishedOpen == value)
                    return;

                _isSnackbarDelegationFinishedOpen = value;
                OnPropertyChanged();
            }
        }

        private string _snackBarDelegationFinishedMessage;
        public string SnackBarDelegationFinishedMessage
        {
            get
            {
                return _snackBarDelegationFinishedMessage;
            }
            set
            {
                if (string.Equals(_snackBarDelegationFinishedMessage, value, StringComparison.Ordinal))
                    return;

                _snackBarDelegationFinishedMessage = value;
                OnPropertyChanged();
            }
        }

        private bool _shouldRefreshProcessingExpensesPrivate;
        /// <summary>
        /// When true, a grouped load replaces the real processing rows with a single refreshing
        /// placeholder. Initialize sets it from the navigation source, coming back to the
        /// foreground sets it, and a finished expense synchronization or a saved capture clears it.
        /// </summary>
        private bool _shouldRefreshProcessingExpenses
        {
            get { return _shouldRefreshProcessingExpensesPrivate; }

            set
            {
                if (_shouldRefreshProcessingExpensesPrivate == value)
                {
                    return;
                }

                _shouldRefreshProcessingExpensesPrivate = value;
                OnPropertyChanged();
            }
        }

        private bool _isGrouped;

        /// <summary>
        /// True only when the load had results and no filter was selected. It decides between the
        /// grouped and the flat list layout.
        /// </summary>
        public bool IsGrouped
        {
            get { return _isGrouped; }
            set
            {
                if (_isGrouped == value)
                {
                    return;
                }

                _isGrouped = value;
                OnPropertyChanged();
            }
        }

        private ExpenseFilters _expenseFiltersSelected;

        /// <summary>
        /// Passed to the filter page and applied in LoadData. After every load it is replaced by a
        /// fresh instance that keeps only the payment-type filters, so the other filters apply to a
        /// single load.
        /// </summary>
        public ExpenseFilters ExpenseFiltersSelected
        {
            get { return _expenseFiltersSelected; }
            set
            {
                if (Equals(_expenseFiltersSelected, value))
                {
                    return;
                }
                _expenseFiltersSelected = value;
                OnPropertyChanged();
            }
        }


        private ICommand _filterExpensesCommand;

        public ICommand FilterExpensesCommand
        {
            get { return _filterExpensesCommand; }
            set
            {
                if (Equals(_filterExpensesCommand, value))
                {
                    return;
                }

                _filterExpensesCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _cleanFiltersCommand;

        public ICommand CleanFiltersCommand
        {
            get { return _cleanFiltersCommand; }
            set
            {
                if (Equals(_cleanFiltersCommand, value))
                {
                    return;
                }

                _cleanFiltersCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _cleanPaymentTypeFilterCommand;

        public ICommand CleanPaymentTypeFilterCommand
        {
            get { return _cleanPaymentTypeFilterCommand; }
            set
            {
                if (Equals(_cleanPaymentTypeFilterCommand, value))
                {
                    return;
                }

                _cleanPaymentTypeFilterCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _pickPDFCommand;

        public ICommand PickPDFCommand
        {
            get { return _pickPDFCommand; }
            set
            {
                if (Equals(_pickPDFCommand, value))
                {
                    return;
                }

                _pickPDFCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// These getters build a new Command on every read. LoadData reads DeleteExpenseCommand
        /// once per row and assigns it to each item.
        /// </summary>
        public ICommand DeleteExpenseCommand => new Command(DeleteExpense);

        public ICommand CaptureExpenseCommand => new Command(CaptureExpense);



        public ICommand SnackbarUploadsActionCommand => new Command(SnackbarUploadsAction);
        /// <summary>
        /// Wraps the async action in an async lambda, so exceptions from it are raised on the
        /// command's synchronization context and are not returned as a Task.
        /// </summary>
        public ICommand SnackbarBankMovementActionCommand => new Command(async () => await SnackbarBankMovementAction());

        private ReconciliationNavigationParameters _reconciliationParameters;
        /// <summary>
        /// Stored by ReconciliationMessageReceiver so that the bank-movement snackbar's action can
        /// later open the reconciled expense, or its report.
        /// </summary>
        private ReconciliationNavigationParameters ReconciliationParameters
        {
            get { return _reconciliationParameters; }

            set
            {
                if (Equals(_reconciliationParameters, value))
                {
                    return;
                }

                _reconciliationParameters = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stores the injected services and sets up the list, the filters and the commands. It then
        /// subscribes to the synchronization and upload events before setting the initial flags.
        /// The session check runs last, when the active profile is already readable.
        /// </summary>
        public SavedExpensesViewModel(IMediaPicker mediaPicker, IImageUploadManager imageUploadManager, IExpenseRepository expenseRepository, IExpenseManager expenseManager, IMileageManager mileageManager, ICategoryManager categoryManager, IMileageExpenseRepository mileageExpenseRepository, ISynchronizer synchronizer, ITicketStateTracker tracker, IConnectivityManager connectivityManager, IProfileManager profileManager, IExpenseFilterManager expenseFilterManager, ICapturesManager capturesManager, INPSManager NPSManager, INavigationBarManager navigationBarManager, ITimeHandler timeHandler, ISecureManager secureManager, IPaymentTypeManager paymentTypeManager, IReportManager reportManager, IDelegationManager delegationManager) : base(profileManager)
        {
            _tracker = tracker;
            _expenseRepository = expenseRepository;
            _mileageExpenseRepository = mileageExpenseRepository;
            _expenseManager = expenseManager;
            _mileageManager = mileageManager;
            _synchronizer = synchronizer;
            _connectivityManager = connectivityManager;
            _mediaPicker = mediaPicker;
            _imageUploadManager = imageUploadManager;
            _expenseFilterManager = expenseFilterManager;
            _capturesManager = capturesManager;
            _categoryManager = categoryManager;
            _NPSManager = NPSManager;
            _timeHandler = timeHandler;
            _secureManager = secureManager;
            _paymentTypeManager = paymentTypeManager;
            _reportManager = reportManager;
            _delegationManager = delegationManager;

            // Assigned before any load, so EmptyItemExpenses starts out true and
            // ExpenseFiltersSelected is never null when LoadData runs.
            MenuItemExpenseData = new ObservableCollection<object>();
            ExpenseFiltersSelected = new ExpenseFilters();

            _capturedExpenses = new List<string>();

            FilterExpensesCommand = new Command(async () => await FilterExpenses());
            PickPDFCommand = new Command(async param => await PickFile());

            Subscriptions();

            IsFirstTime = true;
            IsSnackbarUploadsOpen = false;
            IsSnackbarBankMovementOpen = false;
            IsSnackbarPerDiemOpen = false;
            ShowMenu = true;

            // Records the initialization time. The ComeBackFromBackground handler refreshes it
            // whenever the app returns without an active capture.
            _initializationDateTime = _timeHandler.GetUTCDate();

            CheckIXNEZOSessionExpiration();
        }

        /// <summary>
        /// Forces a logout through the "ForceLogout" message for logins ending in either of the two
        /// listed domains, once more than 24 hours have passed since the stored session start. For
        /// example, a start of 10:00 and a current time of 10:01 on the next day gives a difference
        /// of 24h01m, which is greater than 24h and triggers the message. Exactly 24h does not.
        /// </summary>
        private void CheckIXNEZOSessionExpiration()
        {
            // With no active profile or no login, the value becomes empty and the domain check is
            // skipped.
            var user = ProfileManager.GetActiveProfile()?.UserLogin ?? string.Empty;

            if (user != string.Empty
                && (user.EndsWith("@es.ixnezo.example") || user.EndsWith("@ixnezo.example")))
            {
                var sessionStart = _secureManager.Get<DateTime>("IxnezoSessionDuration");
                var sessionSpan = TimeSpan.FromHours(24);

                var sessionDiff = (_timeHandler.GetUTCDate() - sessionStart);
                if (sessionDiff > sessionSpan)
                {
                    MessagingCenter.Send(new object(), "ForceLogout");
                }
            }
        }

        private async Task PickFile()
        {
            // Clears any open floating modal first, so the picker is not shown under the modal
            // that launched it.
            ModalType = FloatingModalTypeEnum.None;

            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("Capture_WithOutInternet"), ToastNotificationType.Info);
                return;
            }

            // Network availability is checked both here and again in UploadFile, because
            // UploadFile is also reached from GetSharedPDF without going through PickFile.
            var pickedFile = await _capturesManager.PickFileAsync();
            await UploadFile(pickedFile);
        }

        /// <summary>
        /// Saves a picked or shared file as a capture. A picker result without data, for example a
        /// cancelled pick, ends quietly.
        /// </summary>
        private async Task UploadFile(PickedFileInfo pickedFileInfo)
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("Capture_WithOutInternet"), ToastNotificationType.Info);
                return;
            }

            if (pickedFileInfo.FileData == null)
            {
                return;
            }

            // The nullable result has three outcomes. Null does nothing. True reloads the list so
            // the new capture appears. False shows the "PDF too big" modal.
            var result = await _capturesManager.SavePickedFile(pickedFileInfo);

            if (result != null)
            {
                if ((bool) result)
                {
                    LoadData();
                }
                else
                {
                    ModalType = FloatingModalTypeEnum.PdfTooBig;
                }
            }
        }

        /// <summary>
        /// Receives the navigation parameters before the page appears. The processing group shows
        /// the refreshing placeholder unless the page was reached from the loading page.
        /// </summary>
        public void Initialize(SavedExpensesParameters parameters)
        {
            ModalType = parameters.ModalType;

            _shouldRefreshProcessingExpenses = !parameters.ComesFromLoadingPage;
        }

        /// <summary>
        /// Opens the filter page with the current filter object. The filter page is expected to
        /// change ExpenseFiltersSelected, and the next LoadData applies the change.
        /// </summary>
        private async Task FilterExpenses()
        {
            Analytics.TrackEvent("App - Expense - List - TapFilters");

            var filterParams = new ExpenseFiltersParameters {ExpenseFilters = ExpenseFiltersSelected};

            await Navigation.PushAsync<ExpenseFiltersViewModel, ExpenseFiltersParameters>(filterParams);
        }

        /// <summary>
        /// These event subscriptions are made once in the constructor and, unlike the
        /// MessagingCenter ones in OnAppearing, are never removed in OnDisappearing.
        /// </summary>
        private void Subscriptions()
        {
            SubscribeToEvent<EntitySynchronizationFinished>(msg => { LoadData(); });

            // Only the "expense" synchronization group counts here. It ends the refresh
            // placeholder and the pull-to-refresh spinner started by Refresh. The reload passes
            // true so that PROCESSED items get their processing-time check.
            SubscribeToEvent<SynchronizationFinished>(msg =>
            {
                if(msg.Group?.Equals("expense") ?? false)
                {
                    _shouldRefreshProcessingExpenses = false;
                    IsRefreshing = false;
                    LoadData(true);
                }
            });

            SubscribeToEvent<ImageUploadFinished>(msg => { LoadData(); });
        }

        /// <summary>
        /// Marks the next appearance as the first one, which allows the NPS load in OnAppearing.
        /// LoadData sets the flag back to false at its end.
        /// </summary>
        public override void OnActivated()
        {
            IsFirstTime = true;
            UserProfile = ProfileManager.GetActiveProfile();
        }

        /// <summary>
        /// Each MessagingCenter subscription made here has a matching Unsubscribe in
        /// OnDisappearing. Without that pairing, repeated appearances would stack handlers and
        /// reload several times per message.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<object>(this, "RefreshSavedExpensesList", (args) =>
            {
                LoadData();
            });

            MessagingCenter.Subscribe<object, SummarizedExpense>(this, "NoCreditsAvailableEvent", (sender, arg) =>
            {
                LoadData();
            });

            // On return from the background, the list reloads with the refreshing placeholder,
            // unless a capture started by CaptureExpense is still in progress. The tracker goes
            // back to foreground mode in both cases.
            MessagingCenter.Subscribe<object>(this, "ComeBackFromBackground", (arg) =>
            {
                if (!_comesFromCamera)
                {
                    _initializationDateTime = _timeHandler.GetUTCDate();
                    _shouldRefreshProcessingExpenses = true;
                    LoadData();
                }
                _tracker.SetForegroundMode();
            });

            // Clears the animation flag that ShouldShowAnimation keeps set, then reloads so the
            // rows still in a previous pending state stop animating.
            MessagingCenter.Subscribe<object>(this, "AnimationFinished", (arg) =>
            {
                _isAnimationRunning = false;
                LoadData();
            });

            _tracker.SetForegroundMode();

            // The NPS data is keyed by the trimmed, lower-cased email and the profile creation
            // value. It runs before LoadData, which resets IsFirstTime.
            if (UserProfile != null && IsFirstTime)
            {
                _NPSManager.LoadNPS(new Tuple<string, long>(UserProfile.Email.Trim().ToLower(), UserProfile.CreatedAt));
            }

            MessagingCenter.Subscribe<ReconciliationNavigationParameters>(this, "ReconciliationResult", async (reconciliationParameters) =>
            {
                await ReconciliationMessageReceiver(reconciliationParameters);
            }, null);

            MessagingCenter.Subscribe<string>(this, "SavePerDiemResult", async (perDiemAddedToReport) =>
            {
                await SavePerDiemResultsMessageReceiver(perDiemAddedToReport);
            }, null);

            // The first load for this appearance runs after all the handlers are in place.
            LoadData();
        }

        /// <summary>
        /// Consumes a PDF shared into the app. The stored bytes are read and deleted before any
        /// check, so each shared file is handled at most once, even when it is rejected.
        /// </summary>
        private async Task GetSharedPDF()
        {
            var pdfFile = _secureManager.Get<byte[]>("SharedPDFGaldetec");
            _secureManager.Delete("SharedPDFGaldetec");

            if (pdfFile != null)
            {
                // Accepted only when the profile shows the digital-expense create button or has no
                // certificate. Otherwise a "feature not available" notice is shown.
                if (UserProfile.ShowButtonDigitalExpenseCreate || !UserProfile.HasCert)
                {
                    // A zero-length array goes to the same "too big" modal as a failed save, and
                    // is not uploaded.
                    if (pdfFile.Length != 0)
                    {
                        var pickedFileInfo = new PickedFileInfo {FileExtension = "PDF", FileData = pdfFile};
                        await UploadFile(pickedFileInfo);
                    }
                    else
                    {
                        ModalType = FloatingModalTypeEnum.PdfTooBig;
                    }
                }
                else
                {
                    await ShowNotification(string.Empty, LiteralsHelper.GetLiteral("GaldetecCommon_FeatureNotAvailable"), LiteralsHelper.GetLiteral("CommonMobileApp_Accept"));
                }
            }
        }

        /// <summary>
        /// Shows the new-feature full-screen modal at most once per stored flag. The feature data
        /// is serialized to JSON for the modal, and the flag is saved as false straight away.
        /// </summary>
        private void ShouldShowNewFeatureModal()
        {
            var shouldShowNewFeature = _secureManager.Get<bool>("ShouldShowNewFeature");

            if (shouldShowNewFeature)
            {
                var newFeature = ProfileManager.GetNewFeature();
                ModalLiveInfo = JsonConvert.SerializeObject(newFeature);
                ModalType = FullScreenModalTypeEnum.NewFeature;
                _secureManager.Save("ShouldShowNewFeature", false);
            }
        }

        /// <summary>
        /// Removes every MessagingCenter subscription made in OnAppearing, then resets the
        /// captured-path list and stops the state tracker until the next appearance.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<object>(this, "AnimationFinished");
            MessagingCenter.Unsubscribe<object>(this, "ComeBackFromBackground");
            MessagingCenter.Unsubscribe<object, SummarizedExpense>(this, "NoCreditsAvailableEvent");
            MessagingCenter.Unsubscribe<object>(this, "RefreshSavedExpensesList");

            MessagingCenter.Unsubscribe<ReconciliationNavigationParameters>(this, "ReconciliationResult");
            MessagingCenter.Unsubscribe<string>(this, "SavePerDiemResult");

            _capturedExpenses = new List<string>();

            _tracker.Stop();
        }

        /// <summary>
        /// Deletion is refused for bank movements, reconciled expenses and any state other than
        /// PENDING, DRAFT, NOT_ACCOUNTED or REJECTED. Each refusal shows its own toast. The
        /// deletion itself only happens after the user confirms.
        /// </summary>
        private async void DeleteExpense(object menuItemSummarizedExpense)
        {
            Analytics.TrackEvent("App - Expense - List - TapDelete");

            if (menuItemSummarizedExpense is MenuItemSummarizedExpense menuItemSelectedExpense)
            {
                var summarizedExpense = menuItemSelectedExpense.SummarizedExpense;

                // These two checks apply only to Expense. A Mileage item goes straight to the
                // state check.
                if (summarizedExpense is Expense expense && expense.IsBankMovement)
                {
                    Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_CannotDeleteCardTransaction"), ToastNotificationType.Info);
                    return;
                }

                if (summarizedExpense is Expense expense1 && expense1.IsReconciled)
                {
                    Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_CannotDeleteConciliedExpense"), ToastNotificationType.Info);
                    return;
                }

                if (summarizedExpense.State != ExpenseStateEnum.PENDING && summarizedExpense.State != ExpenseStateEnum.DRAFT && summarizedExpense.State != ExpenseStateEnum.NOT_ACCOUNTED && summarizedExpense.State != ExpenseStateEnum.REJECTED)
                {
                    Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_CannotDelete"), ToastNotificationType.Info);
                    return;
                }

                if (await ShowNotification(string.Empty, LiteralsHelper.GetLiteral("SavedExpensesPage_ConfirmDelete"), LiteralsHelper.GetLiteral("SavedExpensesPage_Accept"), LiteralsHelper.GetLiteral("SavedExpensesPage_Cancel")))
                {
                    Analytics.TrackEvent("App - Expense - List - ConfirmDelete");

                    if (summarizedExpense is Expense expense2)
                    {
                        // An expense without an ExternalId is removed from the local repository
                        // outright. One that has an ExternalId is only flagged IsRemoved and
                        // updated, so the flag is what the repository keeps.
                        if (string.IsNullOrEmpty(expense2.ExternalId))
                        {
                            _expenseRepository.Delete(expense2);
                        }
                        else
                        {
                            expense2.IsRemoved = true;
                            _expenseRepository.Update(expense2, 0);
                        }
                    }

                    // Mileage records are always soft-deleted through the IsRemoved flag, whatever
                    // their ExternalId.
                    if (summarizedExpense is Mileage mileageExpense)
                    {
                        mileageExpense.IsRemoved = true;
                        _mileageExpenseRepository.Update(mileageExpense, 0);
                    }

                    // Raised before the reload. LoadData raises it again once the new collection
                    // is in place.
                    OnPropertyChanged("EmptyItemExpenses");

                    LoadData();
                }
            }
        }

        public ICommand NavigateToCaptureExpenseCommand => new Command(async a =>
        {
            await Navigation.PushAsync<ExpenseViewModel>();
        });

        public ICommand RefreshCommand => new Command(Refresh);

        /// <summary>
        /// Pull-to-refresh handler. Without a network it stops the spinner itself. Otherwise it
        /// starts an "expense" synchronization, and the SynchronizationFinished handler stops the
        /// spinner and reloads.
        /// </summary>
        private void Refresh()
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"), ToastNotificationType.Info);
                IsRefreshing = false;
                return;
            }

            _synchronizer.SynchronizeAll("expense");
        }

        /// <summary>
        /// Chooses what a tap does from the item's state. Some states only show a toast or start an
        /// action, and return without navigating. The rest, including PROCESSED when not
        /// reconciled, open the mileage editor, the per-diem wizard or the expense editor for the
        /// repository Id.
        /// </summary>
        public async void NavigateToExpense(SummarizedExpense summarizedExpense)
        {
            switch (summarizedExpense.State)
            {
                case ExpenseStateEnum.PENDING_AI:
                    // Resetting the selection lets the same row be tapped again. The setter does
                    // nothing further for null.
                    SelectedExpenseData = null;
                    Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_ExpensePendingMessage"), ToastNotificationType.Info);
                    return;
                // For a pending item, tapping retries the upload of its images instead of opening
                // it.
                case ExpenseStateEnum.PENDING:
                    _imageUploadManager.UploadPendingImages(summarizedExpense);
                    return;
                // Asks whether to delete the failed expense. The repository delete runs inside a
                // no-synchronization context, and the list is then reloaded. A Mileage in this
                // state is left untouched.
                case ExpenseStateEnum.ERROR:
                    var error = await ShowNotification(string.Empty, LiteralsHelper.GetLiteral("SavedExpensesPage_ErrorCreatingExpense"), LiteralsHelper.GetLiteral("ConfigurationPage_Yes"), LiteralsHelper.GetLiteral("ConfigurationPage_No"));
                    if (error)
                        if (summarizedExpense is Expense expenseToDelete)
                        {
                            using (_synchronizer.CreateNoSynchronizationContext())
                            {
                                _expenseRepository.Delete(expenseToDelete);
                            }

                            LoadData();
                        }
                    return;
                case ExpenseStateEnum.PENDING_ACTION:
                    Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_Toast_PendingReconcilationMessage"), ToastNotificationType.Info);
                    return;
                case ExpenseStateEnum.PENDING_UNDO_ACTION:
                    Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_Toast_PendingUndoReconcilationMessage"), ToastNotificationType.Info);
                    return;
                // This cast assumes every PROCESSED item is an Expense. A Mileage in this state
                // would throw InvalidCastException.
                case ExpenseStateEnum.PROCESSED:
                    if (((Expense) summarizedExpense).IsReconciled)
                    {
                        SelectedExpenseData = null;
                        Toast(LiteralsHelper.GetLiteral("SavedExpensesPage_ExpensePendingMessage"), ToastNotificationType.Info);
                        return;
                    }
                    break;
            }

            // Both editors receive only the repository Id and load the record themselves.
            var parameters = new ExpenseParameters {RepositoryId = summarizedExpense.Id};

            if (summarizedExpense is Mileage)
            {
                await Navigation.PushAsync<MileageExpenseViewModel, ExpenseParameters>(parameters);
            }
            else if (summarizedExpense is Expense expense)
            {
                // A per-diem expense opens the per-diem wizard instead of the expense editor.
                if (expense.ExpenseTypeId == ExpenseTypeDTO.PerDiem)
                {
                    await Navigation.PushAsync<Galdetec.App.ViewModels.PerDiem.PerDiemWizardViewModel, ExpenseParameters>(parameters);
                }
                else
                {
                    await Navigation.PushAsync<ExpenseViewModel, ExpenseParameters>(parameters);
                }
            }



        }

        /// <summary>
        /// Quick capture. It checks for credits, capture visibility and network. It then either
        /// opens the system camera through the media picker, or asks for camera permission and
        /// pushes the in-app camera page, depending on _useInternalCamera. When MenuCaptureVisible
        /// is false, nothing is captured.
        /// </summary>
        private async void CaptureExpense()
        {
            Analytics.TrackEvent("App - Expense - List - TapQuickCapture");

            if (UserProfile == null)
            {
                UserProfile = ProfileManager.GetActiveProfile();
            }

            // A second tap while the checks are still running returns here. The flag is reset on
            // every branch before the camera opens, so it only covers this method's own steps.
            if (_isCapturing)
            {
                return;
            }

            _isCapturing = true;
            _comesFromCamera = true;

            if (!ProfileManager.ActiveProfileCanTakePicture())
            {
                Toast(LiteralsHelper.GetLiteral("Capture_NoCredits"), ToastNotificationType.Info);
                _isCapturing = false;
                return;
            }

            if (UserProfile?.MenuCaptureVisible ?? false)
            {
                if (!_connectivityManager.IsNetworkAvailable)
                {
                    // The toast text depends on the certificate flag: profiles with a certificate
                    // get the capture-specific message, the others the generic network message.
                    Toast(LiteralsHelper.GetLiteral((UserProfile?.HasCert ?? false) ? "Capture_WithOutInternet" : "CommonResources_CheckNetwork"), ToastNotificationType.Info);
                    _isCapturing = false;
                }
                else if (!_useInternalCamera)
                {
                    // The pending-captures counter is raised before the camera opens.
                    // CancelCapture lowers it again on cancel or on loss of network. The handlers
                    // added below are removed by CaptureImage or CancelCapture, whichever runs
                    // first.
                    _capturesManager.IncreasePendingCapturesCounter();

                    _mediaPicker.OnMediaCaptured += CaptureImage;
                    _mediaPicker.OnMediaCanceled += CancelCapture;
                    _isCapturing = false;

                    // _comesFromCamera stays true until this await returns, which keeps the
                    // ComeBackFromBackground handler from reloading during the capture.
                    await _mediaPicker.CapturePicture();
                }
                else
                {
                    // The flag is cleared before the permission prompt, because pushing the page
                    // ends this method's part of the capture.
                    _isCapturing = false;

                    var currentCameraPermissionsStatus = await PermissionsExtension.CheckAndRequestAsync<Permissions.Camera>();

                    if (currentCameraPermissionsStatus == PermissionStatus.Granted)
                    {
                        await Navigation.PushAsync<CustomCameraViewModel>();
                    }
                }
            }

            // Reached on every path except the credits failure, which returns early. There
            // _comesFromCamera stays true until the next capture attempt resets it.
            _comesFromCamera = false;
        }

        /// <summary>
        /// Handles a photo returned by the media picker. Without a network the capture is
        /// cancelled, which unsubscribes the handlers and lowers the pending-captures counter.
        /// Otherwise the capture is saved once per file path, and the refreshing placeholder is
        /// turned off.
        /// </summary>
        private async void CaptureImage(object sender, MediaPickerArgs mediaPickerArgs)
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                CancelCapture(null, null);
                Toast(LiteralsHelper.GetLiteral((UserProfile?.HasCert ?? false) ? "Capture_WithOutInternet" : "CommonResources_CheckNetwork"), ToastNotificationType.Info);
                return;
            }

            var fileResultPath = mediaPickerArgs.FileResultPath;

            // A repeated event for a path that is already recorded is ignored, so one photo is
            // never saved twice.
            if (!_capturedExpenses.Contains(fileResultPath))
            {
                _capturedExpenses.Add(fileResultPath);

                if (_mediaPicker != null)
                {
                    _mediaPicker.OnMediaCaptured -= CaptureImage;
                    _mediaPicker.OnMediaCanceled -= CancelCapture;
                }

                await _capturesManager.SaveCapture(mediaPickerArgs);

                _shouldRefreshProcessingExpenses = false;
            }
        }

        /// <summary>
        /// Undoes what the external-camera branch of CaptureExpense set up: the two event handlers
        /// and the increase of the pending-captures counter.
        /// </summary>
        private void CancelCapture(object sender, object e)
        {
            if (_mediaPicker != null)
            {
                _mediaPicker.OnMediaCaptured -= CaptureImage;
                _mediaPicker.OnMediaCanceled -= CancelCapture;
                _capturesManager.DecreasePendingCapturesCounter();
            }
        }

        /// <summary>
        /// Finds the current user's expenses that are in the ERROR state, not removed, not in a
        /// report and not justificants. If there are any, the error-on-save modal is shown, and
        /// then they are all deleted. Because LoadData calls this before reading the list, such
        /// items never appear in it.
        /// </summary>
        private void DeleteErrorExpensesAndShowModal()
        {
            var errorSaveImages = _expenseRepository.Select(x =>
                x.IdProfile == UserProfile.IdMaster &&
                !x.IsRemoved &&
                !x.ReportId.HasValue &&
                x.State == (int)ExpenseStateEnum.ERROR &&
                !x.IsJustificant
            );

            if (errorSaveImages.Any())
            {
                ModalType = FloatingModalTypeEnum.ErrorOnSaveImage;
            }

            // The modal is set before deletion. errorSaveImages is enumerated twice, once by Any
            // and once here, so a deferred query would run twice.
            foreach (var errorImage in errorSaveImages)
            {
                _expenseRepository.Delete(errorImage);
            }
        }

        /// <summary>
        /// The uploads snackbar's action opens the expense editor for the last expense detected as
        /// newly processed. It does nothing if none has been recorded yet.
        /// </summary>
        private async void SnackbarUploadsAction()
        {
            Analytics.TrackEvent("App - Expense - List - AddDetails");
            if (_lastSummarizedExpenseUploadedId.HasValue)
            {
                var parameters = new ExpenseParameters()
                {
                    RepositoryId = _lastSummarizedExpenseUploadedId.Value
                };
                await Navigation.PushAsync<ExpenseViewModel, ExpenseParameters>(parameters);
            }
        }

        /// <summary>
        /// Opens the reconciled expense. When the result names a report, the report page is
        /// inserted before the expense editor so that back leads to the report. If that report
        /// cannot be found, nothing is opened.
        /// </summary>
        private async Task SnackbarBankMovementAction()
        {
            if (ReconciliationParameters != null)
            {
                var parameters = new ExpenseParameters { RepositoryId = ReconciliationParameters.ReconciliationExpenseId };

                if (ReconciliationParameters.ReconciliationReportIdentifier.HasValue)
                {
                    var userReport = _reportManager.GetReport(ReconciliationParameters.ReconciliationReportIdentifier.Value);
                    if (userReport != null)
                    {
                        var reportParameters = new ReportParameters { BaseReport = userReport };
                        await Navigation.InsertPageBeforeNavigate<ReportViewModel, ReportParameters, ExpenseViewModel,
                            ExpenseParameters>(reportParameters, parameters);
                    }
                }
                else
                {
                    await Navigation.PushAsync<ExpenseViewModel, ExpenseParameters>(parameters);
                }

            }
        }

        /// <summary>
        /// Rebuilds the whole list from the local repositories. It loads the profile, purges error
        /// captures, starts the shared-PDF check, merges expenses and mileages, applies the
        /// filters, builds the rows with their animation and category data, sorts them and, when no
        /// filter is active, groups them. Afterwards it saves the state snapshot, resets the
        /// non-payment filters and starts the delegation and new-feature prompts.
        /// </summary>
        public void LoadData(bool checkProcessingTimeExpenses = false)
        {
            if (isLoadingData)
            {
                return;
            }

            isLoadingData = true;

            UserProfile = ProfileManager.GetActiveProfile();

            if (UserProfile == null)
            {
                isLoadingData = false;
                return;
            }

            // Evaluated on every load, so a profile change takes effect at the next capture.
            _useInternalCamera = UserProfile.HaveToUseInternalCamera && Device.RuntimePlatform == Device.Android;

            DeleteErrorExpensesAndShowModal();

            // The shared-PDF check is not awaited. A fault in it is only written to the console,
            // through the OnlyOnFaulted continuation, and does not stop the load.
            GetSharedPDF().ContinueWith(t =>
            {
                Console.WriteLine(t.Exception);
            }, TaskContinuationOptions.OnlyOnFaulted);

            var localExpenses = _expenseManager.GetSavedExpensesCurrentUser().Cast<SummarizedExpense>();
            var localMileages = _mileageManager.GetSavedMileagesCurrentUser(UserProfile.IdMaster).Cast<SummarizedExpense>();

            var expenses = localExpenses.Concat(localMileages);

            // Expenses and mileages are cast to SummarizedExpense so that one filter, one sort and
            // one row type cover both.
            var allExpensesFiltered = _expenseFilterManager.FilterExpenses(ExpenseFiltersSelected, expenses);

            if (allExpensesFiltered != null && allExpensesFiltered.Any())
            {
                // Grouping is used only when no filter is selected. A filtered list is shown flat
                // in the same sort order.
                IsGrouped = !ExpenseFiltersSelected.HasFiltersSelected;
                allExpensesFiltered = allExpensesFiltered.ToList();

                var userCategories = _categoryManager.GetCurrentUserAllCategories().ToList();
                var paymentTypes = _paymentTypeManager.GetCurrentUserAllPaymentTypes();

                // Builds one row per item, then sorts. PROCESSING_ERROR, PENDING_AI, PENDING and
                // UPLOADED all take the sort key PENDING_AI, so they sit together at that state's
                // place in the enum's order. Within a state, newer dates come first, a null or
                // MinValue date counts as MaxValue so undated items lead, and ties fall back to
                // the higher Id. The row builder runs as the sort buffers its input, before the
                // keys are read, so a state changed to UPLOADED by ShouldShowAnimation already
                // sorts with the pending group.
                var data = allExpensesFiltered.Select(ep =>
                {
                    var category = userCategories.FirstOrDefault(x => x.Id == ep.CategoryId);
                    var paymentType = paymentTypes.FirstOrDefault(i => i.Id == ep.PaymentTypeId);

                    // IsProcessing is set from the state before ShouldShowAnimation runs. A
                    // PROCESSED item that is rewritten to UPLOADED therefore keeps IsProcessing
                    // true from its PROCESSED value. NOT_ACCOUNTED items never show a double-line
                    // category.
                    var result = new MenuItemSummarizedExpense
                    {
                        SummarizedExpense = ep,
                        ShowDoubleLineCategory = ep.State != ExpenseStateEnum.NOT_ACCOUNTED ? _categoryManager.ShouldShowDoubleLineCategory(category) : false,
                        ParentCategoryMenuItem = _categoryManager.GetParentCategory(userCategories, category)?.Name,
                        SubCategoryMenuItem = category?.Name,
                        CanDeleteItem = true,
                        DeleteCommand = DeleteExpenseCommand,
                        IsProcessing = IsProcessing(ep.State),
                        ShowAnimation = ShouldShowAnimation(ep),
                        PreviousState = GetPreviousState(ep),
                        PaymentType = paymentType,
                        HasCancelBPOProcessEnabled = UserProfile.CancelBPOProcessEnabled,
                    };

                    // Only loads started by the expense SynchronizationFinished event pass true.
                    // Then each PROCESSED item is checked against its processing time while the
                    // rows are built.
                    if (checkProcessingTimeExpenses && ep.State == ExpenseStateEnum.PROCESSED)
                    {
                        _expenseManager.CheckProcessingTimeAndSendReportIfNeeded(ep);
                    }

                    return result;
                })
                    .OrderBy(x => x.SummarizedExpense.State == ExpenseStateEnum.PROCESSING_ERROR || x.SummarizedExpense.State == ExpenseStateEnum.PENDING_AI || x.SummarizedExpense.State == ExpenseStateEnum.PENDING || x.SummarizedExpense.State == ExpenseStateEnum.UPLOADED ? ExpenseStateEnum.PENDING_AI : x.SummarizedExpense.State)
                    .ThenByDescending(y =>
                        (y.SummarizedExpense.Date == null || y.SummarizedExpense.Date == DateTime.MinValue)
                            ? DateTime.MaxValue
                            : y.SummarizedExpense.Date)
                    .ThenByDescending(z => z.SummarizedExpense.Id)
                    .ToList();

                if (IsGrouped)
                {
                    bool shouldAddFakeExpense = false;

                    // Ensures that both groups exist. If every row is processing, a fake empty row
                    // is added to the finished group. If none is, a fake empty row is added to the
                    // processing group, which also blocks the refreshing placeholder below.
                    if (!data.Any(x => !x.IsProcessing))
                    {
                        data.Add(new MenuItemSummarizedExpense { IsProcessing = false, IsFakeEmptyItem = true });
                    }

                    if (!data.Any(x => x.IsProcessing))
                    {
                        data.Add(new MenuItemSummarizedExpense { IsProcessing = true, IsFakeEmptyItem = true });
                        shouldAddFakeExpense = true;
                    }

                    // While the refresh flag is set and the network is up, every real processing
                    // row is dropped and one refreshing placeholder stands for the whole group.
                    // For example, three processing rows and two finished rows become the
                    // placeholder and the same two finished rows.
                    if (_shouldRefreshProcessingExpenses && !shouldAddFakeExpense)
                    {
                        if (_connectivityManager.IsNetworkAvailable)
                        {
                            data = data.Where(i => !i.IsProcessing).ToList();
                            data.Add(new MenuItemSummarizedExpense { IsProcessing = true, IsFakeRefreshingExpensesItem = true });
                        }
                    }

                    // Ordering by IsProcessing descending puts true first, and GroupBy keeps
                    // first-appearance order, so the processing group is always shown above the
                    // finished one.
                    var groupedData = data.OrderByDescending(x => x.IsProcessing).GroupBy(e => e.IsProcessing);

                    MenuItemExpenseData = new ObservableCollection<object>(groupedData);
                }
                else
                {
                    MenuItemExpenseData = new ObservableCollection<object>(data);
                }

                // Saves the states shown in this load, including states rewritten to UPLOADED, as
                // the baseline for the next load. Fake rows have no SummarizedExpense and are
                // skipped.
                GeneratePreviousStateList(data);
            }
            else
            {
                MenuItemExpenseData = new ObservableCollection<object>();
            }

            // Keeps only the payment-type filters for the next load. The other criteria are
            // cleared, so the list returns to the grouped layout on the load after a filter was
            // applied.
            ExpenseFiltersSelected = new ExpenseFilters { PaymentTypeFilters = ExpenseFiltersSelected.PaymentTypeFilters };
            OnPropertyChanged("ExpenseFiltersSelected");
            OnPropertyChanged("EmptyItemExpenses");
            IsFirstTime = false;
            isLoadingData = false;

            // The delegation prompt is started without being awaited, so the load does not wait
            // for its six-second snackbar.
            ShouldShowDelegationFinishedMessage();
            ShouldShowNewFeatureModal();
        }

        /// <summary>
        /// Chooses the group a row is shown in. PROCESSED, ERROR and both reconciliation-action
        /// states count as processing alongside the two pending states. All others, for example
        /// DRAFT or REJECTED, go to the other group.
        /// </summary>
        private bool IsProcessing(ExpenseStateEnum expenseState)
        {
            switch (expenseState)
            {
                case ExpenseStateEnum.PENDING_AI:
                case ExpenseStateEnum.PENDING:
                case ExpenseStateEnum.PROCESSED:
                case ExpenseStateEnum.ERROR:
                case ExpenseStateEnum.PENDING_ACTION:
                case ExpenseStateEnum.PENDING_UNDO_ACTION:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Before the first load completes the snapshot is null and UNDEFINED is returned. For an
        /// Id missing from the snapshot, FirstOrDefault returns a default pair, whose Value is the
        /// enum's default member.
        /// </summary>
        private ExpenseStateEnum GetPreviousState(SummarizedExpense expense)
        {
            if (_previousStates != null)
            {
                return _previousStates.FirstOrDefault(x => x.Key == expense.Id).Value;
            }

            return ExpenseStateEnum.UNDEFINED;
        }

        /// <summary>
        /// Snapshots the Id and state of each real row for the next call to GetPreviousState.
        /// </summary>
        private void GeneratePreviousStateList(List<MenuItemSummarizedExpense> expenses)
        {
            _previousStates = expenses.Where(x => x.SummarizedExpense != null).Select(x => new KeyValuePair<int, ExpenseStateEnum>(x.SummarizedExpense.Id, x.SummarizedExpense.State))
                .ToList();
        }

        /// <summary>
        /// Decides whether a row animates, and detects finished uploads. Pending rows always
        /// animate and start the shared flag. A PROCESSED expense whose previous state was
        /// PENDING_AI is rewritten to UPLOADED, remembered for the snackbar and animated. Any row
        /// that was pending or uploaded last time keeps animating while the flag is still set.
        /// </summary>
        private bool ShouldShowAnimation(SummarizedExpense expense)
        {
            var previousState = GetPreviousState(expense);

            if (expense.State == ExpenseStateEnum.PENDING_AI || expense.State == ExpenseStateEnum.PENDING)
            {
                _isAnimationRunning = true;
                return true;
            }

            // The rewrite to UPLOADED changes the in-memory object and is stored in the next
            // snapshot. Because UPLOADED is neither PENDING_AI nor PROCESSED, the following load
            // sees previous state UPLOADED and goes to the branch below, so the snackbar opens
            // only once per upload. The cast assumes the item is an Expense.
            if (expense.State == ExpenseStateEnum.PROCESSED && previousState == ExpenseStateEnum.PENDING_AI)
            {
                expense.State = ExpenseStateEnum.UPLOADED;
                _isAnimationRunning = true;
                _lastSummarizedExpenseUploadedId = expense.Id;

                if (!((Expense)expense).IsReconciled)
                {
                    // Started without being awaited, so the row building continues while the
                    // snackbar's timer runs. Reconciled expenses do not open the uploads snackbar.
                    OpenSnackbarUploadsAsync();
                }

                return true;
            }

            if (previousState == ExpenseStateEnum.PENDING_AI || previousState == ExpenseStateEnum.PENDING
                || previousState == ExpenseStateEnum.UPLOADED)
            {
                return _isAnimationRunning;
            }

            return false;
        }

        /// <summary>
        /// Shows the uploads snackbar for eight seconds. If it is already open, it is closed for
        /// 350 ms first, so the user sees it reappear. The counter decides which timer may close
        /// it.
        /// </summary>
        private async Task OpenSnackbarUploadsAsync()
        {
            _snackbarsActive += 1;

            if (IsSnackbarUploadsOpen)
            {
                IsSnackbarUploadsOpen = false;
                await Task.Delay(new TimeSpan(0, 0, 0, 0, 350));
            }
            IsSnackbarUploadsOpen = true;
            await CloseSnackbarUploads();
        }

        /// <summary>
        /// Only the timer of the last pending snackbar closes it. For example, one opens at 0 s
        /// (count 1) and another at 3 s (count 2). At 8 s the first timer sees 2, leaves the
        /// snackbar open and drops the count to 1. At about 11.35 s the second timer sees 1 and
        /// closes it.
        /// </summary>
        private async Task CloseSnackbarUploads()
        {
            await Task.Delay(new TimeSpan(0, 0, 8));
            if (IsSnackbarUploadsOpen && _snackbarsActive < 2)
            {
                IsSnackbarUploadsOpen = false;
            }
            _snackbarsActive -= 1;
        }

        /// <summary>
        /// Reloads the list, stores the parameters for the snackbar action, then picks the message
        /// for the result. A result outside the five handled cases leaves the previous message in
        /// place.
        /// </summary>
        private async Task ReconciliationMessageReceiver(ReconciliationNavigationParameters parameters)
        {
            LoadData();
            ReconciliationParameters = parameters;
            switch (parameters.ReconciliationResults)
            {
                case ReconciliationResultsEnum.ReconciliationWentOK:
                    SnackBarBankMovementMessage = LiteralsHelper.GetLiteral("SavedEpensePage_ConciliationWentOk");
                    break;
                case ReconciliationResultsEnum.ReconciliationWentWrong:
                    SnackBarBankMovementMessage = LiteralsHelper.GetLiteral("SavedEpensePage_ConciliationWentWrong");
                    break;
                case ReconciliationResultsEnum.ReconciliationWithoutJustifyWentOK:
                    SnackBarBankMovementMessage = LiteralsHelper.GetLiteral("SavedExpenses_ExpenseSavedOK");
                    break;
                case ReconciliationResultsEnum.UndoingReconciliationWentOK:
                    SnackBarBankMovementMessage = LiteralsHelper.GetLiteral("SavedExpenses_NotReconciledOK");
                    break;
                case ReconciliationResultsEnum.UndoingReconciliationWentWrong:
                    SnackBarBankMovementMessage = LiteralsHelper.GetLiteral("SavedExpenses_UndoingReconciliationWrong");
                    break;
                default:
                    break;
            }
            await OpenSnackbarBankMovementAsync();
        }

        /// <summary>
        /// Unlike the uploads snackbar, an open one stays visible for 350 ms more, is hidden, and
        /// is then shown again at once. No counter is kept, so an earlier six-second timer can
        /// close a snackbar opened later.
        /// </summary>
        private async Task OpenSnackbarBankMovementAsync()
        {
            if (IsSnackbarBankMovementOpen)
            {
                await Task.Delay(new TimeSpan(0, 0, 0, 0, 350));
                IsSnackbarBankMovementOpen = false;
            }
            IsSnackbarBankMovementOpen = true;
            await CloseSnackbarBankMovementAsync();
        }

        /// <summary>
        /// Hides the bank-movement snackbar six seconds after it was opened, if it is still
        /// showing.
        /// </summary>
        private async Task CloseSnackbarBankMovementAsync()
        {
            await Task.Delay(new TimeSpan(0, 0, 6));
            if (IsSnackbarBankMovementOpen)
            {
                IsSnackbarBankMovementOpen = false;
            }
        }

        /// <summary>
        /// The message argument is text. Convert.ToBoolean accepts "True" or "False" without regard
        /// to case and returns false for null, but throws FormatException for any other text.
        /// </summary>
        private async Task SavePerDiemResultsMessageReceiver(string perDiemAddedToReport)
        {
            var perDiemAddResult = Convert.ToBoolean(perDiemAddedToReport);
            SnackBarPerdiemMessage = perDiemAddResult ? LiteralsHelper.GetLiteral("SavedExpensePage_PerDiemSavedInReportOK") : LiteralsHelper.GetLiteral("SavedExpensePage_PerDiemSavedOK");
            await OpenSnackbarPerDiemAsync();
        }

        /// <summary>
        /// Uses the same open, delay and reopen sequence and the six-second close as the
        /// bank-movement snackbar.
        /// </summary>
        private async Task OpenSnackbarPerDiemAsync()
        {
            if (IsSnackbarPerDiemOpen)
            {
                await Task.Delay(new TimeSpan(0, 0, 0, 0, 350));
                IsSnackbarPerDiemOpen = false;
            }
            IsSnackbarPerDiemOpen = true;
            await CloseSnackbarPerDiemAsync();
        }

        private async Task CloseSnackbarPerDiemAsync()
        {
            await Task.Delay(new TimeSpan(0, 0, 6));
            if (IsSnackbarPerDiemOpen)
            {
                IsSnackbarPerDiemOpen = false;
            }
        }

        /// <summary>
        /// Shows the delegation-finished snackbar once. The manager's flag is cleared before the
        /// snackbar opens, so a later load does not show it again.
        /// </summary>
        private async Task ShouldShowDelegationFinishedMessage()
        {
            if (_delegationManager.ShouldShowDelegationFinishedSyncMessage())
            {
                // The literal's "[USERNAME]" token is replaced with the active profile's user
                // name.
                SnackBarDelegationFinishedMessage = LiteralsHelper.GetLiteral("Delegation_OperatingOnBehalfOfUsername").Replace("[USERNAME]", UserProfile.UserName);
                _delegationManager.SetShowDelegationFinishedSyncMessage(false);
                await OpenSnackbarDelegationFinished();
            }
        }

        /// <summary>
        /// Uses the same open, delay and reopen sequence and the six-second close as the other
        /// result snackbars.
        /// </summary>
        private async Task OpenSnackbarDelegationFinished()
        {
            if (IsSnackbarDelegationFinishedOpen)
            {
                await Task.Delay(new TimeSpan(0, 0, 0, 0, 350));
                IsSnackbarDelegationFinishedOpen = false;
            }
            IsSnackbarDelegationFinishedOpen = true;
            await CloseSnackbarDelegationFinished();
        }

        private async Task CloseSnackbarDelegationFinished()
        {
            await Task.Delay(new TimeSpan(0, 0, 6));
            if (IsSnackbarDelegationFinishedOpen)
            {
                IsSnackbarDelegationFinishedOpen = false;
            }
        }
    }
}
