/*
 * Backs the app's side menu. Each menu entry is an ICommand that logs an App Center analytics
 * event, records which entry was tapped in MenuItemSelected, asks the navigation service to open
 * the target view model, and then closes the drawer through CloseMenu. OnAppearing reloads the
 * active and logged-in profiles, which drive the notification badge and the delegation controls.
 * The badge is also recounted whenever a RefreshNotificationsCount message arrives through
 * MessagingCenter. A receipt capture goes either to the device camera through the media picker or,
 * for Android profiles that require it, to the in-app camera page. On the media-picker path,
 * handlers are attached before the capture and detached on success or cancellation, and a
 * pending-captures counter is kept balanced. BackToLoggedUser ends delegation and restarts a full
 * synchronization for the signed-in user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Core.Views;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Resources;
using Galdetec.App.Services;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.ViewModels.PerDiem;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// Toast, Navigation and OnPropertyChanged are not declared in this class and come from
    /// BaseViewModel.
    /// </summary>
    public class MenuViewModel : BaseViewModel
    {
        /// <summary>
        /// Navigation service used by the PushAsync and PushMain helpers; CaptureExpense and
        /// BackToLoggedUser use the inherited Navigation property instead.
        /// </summary>
        private readonly IViewNavigation _navigation;
        private readonly INotificationsAlert _notificationsAlert;
        private readonly IProfileManager _profileManager;
        private readonly IConnectivityManager _connectivityManager;
        private readonly INotificationRepository _notificationRepository;
        private readonly ISynchronizer _synchronizer;
        private readonly ICapturesManager _capturesManager;
        private readonly IMediaPicker _mediaPicker;
        private readonly IImageUploadManager _imageUploadManager;
        private readonly IReportManager _reportManager;
        private readonly IReportToReviewManager _reportToReviewManager;
        /// <summary>
        /// Answers which users the logged profile may act for and which delegation type links two
        /// profiles; both answers feed OnAppearing.
        /// </summary>
        private readonly IDelegationManager _delegationManager;
        
        /// <summary>
        /// File paths already handled by CapturedImage. It is never cleared here, so each path is
        /// saved at most once for the lifetime of this instance.
        /// </summary>
        private List<string> _capturedExpenses;
        private Profile _userProfile;
        private Profile _loggedProfile;
        private bool _isDelegating;
        private string _nomUsuari;
        private bool _useInternalCameraValue;
        private MenuItemsEnum _menuItemSelected;
        private bool _hasNotifications;
        private int _pendingNotifications;
        private bool _operateOnBehalfVisibility;
        private bool _changeButtonVisibility;
        private bool _showNotificationsMenu;
        private ICommand _savedExpensesCommand;
        private ICommand _configurationCommand;
        private ICommand _manualExpenseCommand;
        private ICommand _mileageExpenseCommand;
        private ICommand _captureExpenseCommand;
        private ICommand _pickExpenseCommand;
        private ICommand _pickPdfCommand;
        private ICommand _notificationsCommand;
        private ICommand _savedReportCommand;
        private ICommand _menuVisibilityCommand;
        private ICommand _createFastReportCommand;
        private ICommand _newReportCommand;
        private ICommand _advancedListCommand;
        private ICommand _perDiemCommand;
        private ICommand _customCompanyInternalInformationCommand;
        private ICommand _chooseDelegatorCommand;
        private ICommand _backToLoggedUserCommand;

        /// <summary>
        /// Active profile, which differs from LoggedProfile while the signed-in user operates on
        /// behalf of someone else. Like every property here, the setter returns early on an equal
        /// value, so bindings are notified only on a real change.
        /// </summary>
        public Profile UserProfile
        {
            get => _userProfile;
            set
            {
                if(Equals(_userProfile, value))
                    return;

                _userProfile = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Profile that signed in; OnAppearing compares its IdMaster with UserProfile's to detect
        /// delegation.
        /// </summary>
        public Profile LoggedProfile
        {
            get => _loggedProfile;
            set
            {
                if (Equals(_loggedProfile, value))
                    return;

                _loggedProfile = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to true by OnAppearing when the active and logged profiles have different IdMaster
        /// values.
        /// </summary>
        public bool IsDelegating
        {
            get => _isDelegating;
            set
            {
                if(_isDelegating == value)
                    return;
                
                _isDelegating = value;
                OnPropertyChanged();
            }
        }

        public string NomUsuari
        {
            get => _nomUsuari;
            set
            {
                if (_nomUsuari == value)
                    return;

                _nomUsuari = value;
                OnPropertyChanged();
            }
        }

       /// <summary>
       /// Private property over _useInternalCameraValue; when true, CaptureExpense opens
       /// CustomCameraViewModel instead of the media picker.
       /// </summary>
       private bool _useInternalCamera
        {
            get => _useInternalCameraValue;
            set
            {
                if (_useInternalCameraValue == value)
                    return;

                _useInternalCameraValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Entry currently being opened. Each handler sets it before navigating, and CloseMenu
        /// resets it to None once the drawer closes.
        /// </summary>
        public MenuItemsEnum MenuItemSelected
        {
            get => _menuItemSelected;
            set
            {
                if (_menuItemSelected == value)
                    return;

                _menuItemSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Kept in step with PendingNotifications by RefreshNotifications: true exactly when a
        /// repository is available and the count is above zero.
        /// </summary>
        public bool HasNotifications
        {
            get => _hasNotifications;
            set
            {
                if(_hasNotifications == value)
                    return;

                _hasNotifications = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Count of unread, not removed notifications for the active profile; it keeps its last
        /// value when UserProfile is null.
        /// </summary>
        public int PendingNotifications
        {
            get => _pendingNotifications;
            set
            {
                if(_pendingNotifications == value)
                    return;

                _pendingNotifications = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shown when the logged profile has users it may act for, but forced off while already
        /// delegating.
        /// </summary>
        public bool OperateOnBehalfVisible
        {
            get => _operateOnBehalfVisibility;
            set
            {
                if(_operateOnBehalfVisibility == value)
                    return;

                _operateOnBehalfVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shown only while delegating and when more than one user is available, so there is
        /// another delegator to switch to.
        /// </summary>
        public bool ChangeButtonVisible
        {
            get => _changeButtonVisibility;
            set
            {
                if(_changeButtonVisibility == value)
                    return;
                
                _changeButtonVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to true on each OnAppearing; while delegating it stays true only for a Normal
        /// delegation type.
        /// </summary>
        public bool ShowNotificationsMenu
        {
            get => _showNotificationsMenu;
            set
            {
                if(_showNotificationsMenu == value)
                    return; 
               
                _showNotificationsMenu = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command properties are assigned once in the constructor; their change-checking setters
        /// mirror the other bindable properties.
        /// </summary>
        public ICommand SavedExpensesCommand
        {
            get => _savedExpensesCommand;
            set
            {
                if (Equals(_savedExpensesCommand, value))
                    return;

                _savedExpensesCommand = value;
                OnPropertyChanged();
            }
        }


        public ICommand ConfigurationCommand
        {
            get => _configurationCommand;
            set
            {
                if (Equals(_configurationCommand, value))
                    return;

                _configurationCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ManualExpenseCommand
        {
            get => _manualExpenseCommand;
            set
            {
                if (Equals(_manualExpenseCommand, value))
                    return;

                _manualExpenseCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand MileageExpenseCommand
        {
            get => _mileageExpenseCommand;
            set
            {
                if (Equals(_mileageExpenseCommand, value))
                    return;

                _mileageExpenseCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand CaptureExpenseCommand
        {
            get => _captureExpenseCommand;
            set
            {
                if (Equals(_captureExpenseCommand, value))
                    return;

                _captureExpenseCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand PickExpenseCommand
        {
            get => _pickExpenseCommand;
            set
            {
                if (Equals(_pickExpenseCommand, value))
                    return;

                _pickExpenseCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand PickPdfCommand
        {
            get => _pickPdfCommand;
            set
            {
                if (Equals(_pickPdfCommand, value))
                    return;

                _pickPdfCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand NotificationsCommand
        {
            get => _notificationsCommand;
            set
            {
                if (Equals(_notificationsCommand, value))
                    return;

                _notificationsCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand SavedReportsCommand
        {
            get => _savedReportCommand;
            set
            {
                if (Equals(_savedReportCommand, value))
                    return;

                _savedReportCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ChangeMenuVisibility
        {
            get => _menuVisibilityCommand;
            set
            {
                if (Equals(_menuVisibilityCommand, value))
                    return;

                _menuVisibilityCommand = value;
                OnPropertyChanged();
            }
        }
        
        public ICommand CreateFastReportCommand
        {
            get => _createFastReportCommand;
            set
            {
                if (Equals(_createFastReportCommand, value))
                    return;

                _createFastReportCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand NewReportCommand
        {
            get => _newReportCommand;
            set
            {
                if (Equals(_newReportCommand, value))
                    return;

                _newReportCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand AdvancesListCommand
        {
            get => _advancedListCommand;
            set
            {
                if (Equals(_advancedListCommand, value))
                    return;

                _advancedListCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand PerDiemCommand
        {
            get => _perDiemCommand;
            set
            {
                if (Equals(_perDiemCommand, value))
                    return;

                _perDiemCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand CustomCompanyInternalInformationCommand
        {
            get => _customCompanyInternalInformationCommand;
            set
            {
                if (Equals(_customCompanyInternalInformationCommand, value))
                    return;

                _customCompanyInternalInformationCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ChooseDelegatorCommand
        {
            get => _chooseDelegatorCommand;
            set
            {
                if (Equals(_chooseDelegatorCommand, value))
                    return;

                _chooseDelegatorCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand BackToLoggedUserCommand
        {
            get => _backToLoggedUserCommand;
            set
            {
                if (Equals(_backToLoggedUserCommand, value))
                    return;

                _backToLoggedUserCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Handlers returning Task are awaited inside an async lambda. CaptureExpense, PickExpense
        /// and Notifications are async void methods passed directly to Command as an Action.
        /// </summary>
        public MenuViewModel(IProfileManager profileManager, IViewNavigation navigation, INotificationsAlert notificationsAlert,
            INotificationRepository notificationRepository, IConnectivityManager connectivityManager, ICapturesManager capturesManager,
            IMediaPicker mediaPicker, ISynchronizer synchronizer,IImageUploadManager imageUploadManager,
            IReportManager reportManager, IReportToReviewManager reportToReviewManager, IDelegationManager delegationManager)
        {
            _navigation = navigation;
            _notificationsAlert = notificationsAlert;
            _synchronizer = synchronizer;
            _profileManager = profileManager;
            _connectivityManager = connectivityManager;
            _notificationRepository = notificationRepository;
            _capturesManager = capturesManager;
            _mediaPicker = mediaPicker;
            _imageUploadManager = imageUploadManager;
            _reportManager = reportManager;
            _reportToReviewManager = reportToReviewManager;
            _delegationManager = delegationManager;
            
            SavedExpensesCommand = new Command(async (param) => await SavedExpenses());
            ConfigurationCommand = new Command(async (param) => await Configuration());
            ManualExpenseCommand = new Command(async (param) => await ManualTicket());
            MileageExpenseCommand = new Command(async (param) => await MileageTicket());
            CaptureExpenseCommand = new Command(CaptureExpense);
            PickExpenseCommand = new Command(PickExpense);
            PickPdfCommand = new Command(async (param) => await PickPdf());
            NotificationsCommand = new Command(Notifications);
            SavedReportsCommand = new Command(async (param) => await SavedReports());
            NewReportCommand = new Command(async (param) => await NewReport());
            CreateFastReportCommand = new Command(async (param) => await CreateFastReport());
            AdvancesListCommand = new Command(async (param) => await AdvancesList());
            PerDiemCommand = new Command(async (param) => await PerDiemExpense());
            CustomCompanyInternalInformationCommand = new Command(async (param) => await CustomCompanyInternalInformation());
            ChooseDelegatorCommand = new Command(async (param) => await ChooseDelegator());
            BackToLoggedUserCommand = new Command(async (param) => await BackToLoggedUser());

            _capturedExpenses = new List<string>();

            // Removing any existing subscription for this instance before subscribing keeps the
            // callback registered once, so one message triggers one recount.
            MessagingCenter.Unsubscribe<object>(this, "RefreshNotificationsCount");
            MessagingCenter.Subscribe<object>(this,"RefreshNotificationsCount", RefreshNotifications);
        }

        /// <summary>
        /// MessagingCenter callback from any sender. It reloads the active profile first, so the
        /// count uses the current profile even if it changed since OnAppearing.
        /// </summary>
        private void RefreshNotifications(object obj)
        {
            UserProfile = _profileManager.GetActiveProfile();
            RefreshNotifications();
        }

        /// <summary>
        /// Counts notifications that are unread, not removed and owned by the active profile's
        /// IdMaster. For example, with three unread notifications of which one is removed,
        /// PendingNotifications becomes 2, the alert is shown and HasNotifications is true; with
        /// none, the alert is hidden.
        /// </summary>
        private void RefreshNotifications()
        {
            // Without a profile there is no IdMaster to filter by, so the badge is left as it was.
            if (UserProfile is null) return;
            
            if (_notificationRepository != null)
            {
                PendingNotifications = _notificationRepository.Count(x => !x.IsRead && !x.IsRemoved && x.IdProfile == UserProfile.IdMaster);
                if (PendingNotifications > 0)
                {
                    _notificationsAlert.Show();
                    HasNotifications = true;
                }
                else
                {
                    _notificationsAlert.Hide();
                    HasNotifications = false;
                }
            }
            else
            {
                // Without a repository the badge is hidden rather than left showing an old count.
                _notificationsAlert.Hide();
                HasNotifications = false;
            }
        }

        /// <summary>
        /// Runs each time the menu appears and rebuilds the camera choice, notification state and
        /// delegation state from the profile manager.
        /// </summary>
        public override void OnAppearing()
        {
            UserProfile = _profileManager.GetActiveProfile();
            LoggedProfile = _profileManager.GetLogedProfile();
            // If either profile is missing, the method stops here and keeps the state from the
            // previous appearance.
            if (UserProfile is null || LoggedProfile is null)
                return;
            
            // The in-app camera is used only when the profile asks for it and the platform is
            // Android; on other platforms the media picker is always used.
            _useInternalCamera = UserProfile.HaveToUseInternalCamera && Xamarin.Forms.Device.RuntimePlatform == "Android";

            // Reset to true first; the delegation branch below may turn it off again.
            ShowNotificationsMenu = true;
            RefreshNotifications();
            
            // Users the logged profile may act for. Their number decides the operate-on-behalf
            // entry and, while delegating, the change button.
            var impersonatedUser =_delegationManager.GetUsersToDelegate(LoggedProfile.IdProfile);
            OperateOnBehalfVisible = impersonatedUser.Any();
            
            // A matching IdMaster means the user is acting as themselves, so the
            // delegation-specific settings below are skipped.
            if (LoggedProfile.IdMaster == UserProfile.IdMaster) return;
            
            IsDelegating = true;
            OperateOnBehalfVisible = false;
            // For example, with two delegators the change button appears; with one there is
            // nothing to switch to.
            ChangeButtonVisible = impersonatedUser.Count > 1;
            // The notifications menu is shown only for a Normal delegation between the logged and
            // active profiles.
            ShowNotificationsMenu = _delegationManager.GetDelegationType(LoggedProfile.IdMaster, UserProfile.IdMaster) == DelegationTypeEnum.Normal;
        }

        /// <summary>
        /// Checks credits, then connectivity, before anything is counted or opened, so a rejected
        /// tap leaves the pending-captures counter untouched.
        /// </summary>
        private async void CaptureExpense()
        {
            Analytics.TrackEvent("App - Menu - CaptureExpense");
            // Loads the profile here if OnAppearing has not supplied one, because the offline
            // message below reads HasCert.
            if (UserProfile is null)
                UserProfile = _profileManager.GetActiveProfile();
            
            if (!_profileManager.ActiveProfileCanTakePicture())
            {
                Toast(LiteralsHelper.GetLiteral("Capture_NoCredits"), ToastNotificationType.Error);
                return;
            }
            
            if (!_connectivityManager.IsNetworkAvailable)
            {
                // Profiles with HasCert get a capture-specific offline message; other profiles,
                // and a null profile, get the generic network message.
                Toast(LiteralsHelper.GetLiteral(UserProfile?.HasCert == true ? "Capture_WithOutInternet":"CommonResources_CheckNetwork"), ToastNotificationType.Error);
                return;
            }

            MenuItemSelected = MenuItemsEnum.CaptureExpense;
            
            // Cast here because the drawer is closed at the end on both camera paths; the cast
            // throws if the main page is not a MasterDetailPage.
            var mpd = (MasterDetailPage)Xamarin.Forms.Application.Current.MainPage;
            
            if (!_useInternalCamera)
            {
                // Counted before the picker opens. CanceledCapture gives it back on cancel, or
                // when the network is lost after the capture.
                _capturesManager.IncreasePendingCapturesCounter();
                
                // Subscribe
                _mediaPicker.OnMediaCaptured += CapturedImage;
                _mediaPicker.OnMediaCanceled += CanceledCapture;
                // Both handlers are attached before CapturePicture is awaited, and each of them
                // detaches both, so the next capture starts from a fresh subscription.
                await _mediaPicker.CapturePicture();
            }
            else
            {
                // The in-app camera page opens only after camera permission is granted; on denial
                // nothing opens, but the drawer still closes.
                var result = await PermissionsExtension.CheckAndRequestAsync<Permissions.Camera>();
                if (result == PermissionStatus.Granted)
                {
                    await Navigation.PushAsync<CustomCameraViewModel>();
                }
            }
            
            // Closes the drawer directly rather than through CloseMenu, so MenuItemSelected stays
            // at CaptureExpense.
            mpd.IsPresented = false;
        }
        
        /// <summary>
        /// Opens the saved-expenses screen with the PDF upload info modal. It checks neither
        /// credits nor connectivity and does not touch the pending-captures counter.
        /// </summary>
        private async Task PickPdf()
        {
            Analytics.TrackEvent("App - Menu - UploadPDF");
            
            var param = new SavedExpensesParameters(){ModalType = FullScreenModalTypeEnum.PdfUploadInfo};
            await PushMain<SavedExpensesViewModel,SavedExpensesParameters>(param);
        }

        /// <summary>
        /// Media picker callback for a finished camera capture started by CaptureExpense.
        /// </summary>
        private async void CapturedImage(object sender, MediaPickerArgs mediaPickerArgs)
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                // Losing the network between the capture and this callback is treated as a
                // cancellation, which detaches the handlers and decrements the counter.
                CanceledCapture(null, null);
                Toast(LiteralsHelper.GetLiteral(UserProfile?.HasCert == true ? "Capture_WithOutInternet" : "CommonResources_CheckNetwork"), ToastNotificationType.Error);
                return;
            }
            
            var filePath = mediaPickerArgs.FileResultPath;
            if(!_capturedExpenses.Contains(filePath)) //To avoid Toast Exception with android 12
            {
                // The path is recorded before anything else. A second event carrying the same path
                // therefore skips both the unsubscribing and the saving.
                _capturedExpenses.Add(filePath);

                if (_mediaPicker != null)
                {
                    _mediaPicker.OnMediaCaptured -= CapturedImage;
                    _mediaPicker.OnMediaCanceled -= CanceledCapture;
                }
                    // Saving runs after the handlers are detached, so a further media event during
                    // this await is not routed here.
                    await _capturesManager.SaveCapture(mediaPickerArgs);
            }
        }

        /// <summary>
        /// Undoes CaptureExpense's setup by detaching both handlers and giving back the
        /// pending-capture count. CapturedImage also calls it with null arguments, which are not
        /// read.
        /// </summary>
        private void CanceledCapture(object sender, object e)
        {
            if (_mediaPicker != null)
            {
                _mediaPicker.OnMediaCaptured -= CapturedImage;
                _mediaPicker.OnMediaCanceled -= CanceledCapture;
                
                _capturesManager.DecreasePendingCapturesCounter();
            }
        }

        /// <summary>
        /// Applies the same credit and network checks as CaptureExpense, then increments the
        /// pending-captures counter. It opens the same saved-expenses screen with the PDF upload
        /// info modal as PickPdf.
        /// </summary>
        private async void PickExpense()
        {
            Analytics.TrackEvent("App - Menu - UploadImage");
            
            if (!_profileManager.ActiveProfileCanTakePicture())
            {
                Toast(LiteralsHelper.GetLiteral("Capture_NoCredits"), ToastNotificationType.Error);
                return;
            }
            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"), ToastNotificationType.Error);
                return;
            }
            
            MenuItemSelected = MenuItemsEnum.PickExpense;
            _capturesManager.IncreasePendingCapturesCounter();
            
            var param = new SavedExpensesParameters(){ModalType = FullScreenModalTypeEnum.PdfUploadInfo};
            await PushMain<SavedExpensesViewModel,SavedExpensesParameters>(param);
        }
        
        /// <summary>
        /// Handler for a picked image. It mirrors CapturedImage without the duplicate-path check,
        /// detaching PickedImage and CanceledPick before saving.
        /// </summary>
        private async void PickedImage(object sender, MediaPickerArgs mediaPickerArgs)
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                // Being offline at callback time counts as a cancellation, so the pending-captures
                // counter is decremented.
                CanceledPick(null, null);
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"), ToastNotificationType.Error);
                return;
            }
            
            if (_mediaPicker != null)
            {
                _mediaPicker.OnMediaCaptured -= PickedImage;
                _mediaPicker.OnMediaCanceled -= CanceledPick;
            }
            await _capturesManager.SaveCapture(mediaPickerArgs);
        }

        /// <summary>
        /// Detaches the pick handlers and decrements the pending-captures counter, balancing the
        /// increment made before picking.
        /// </summary>
        private async void CanceledPick(object sender, object e)
        {
            if (_mediaPicker != null)
            {
                _mediaPicker.OnMediaCaptured -= PickedImage;
                _mediaPicker.OnMediaCanceled -= CanceledPick;
                
                _capturesManager.DecreasePendingCapturesCounter();
            }
        }

        /// <summary>
        /// Opens the delegation page, where another user can be chosen; BackToLoggedUser is the way
        /// out of delegation.
        /// </summary>
        private async Task ChooseDelegator()
        {
            Analytics.TrackEvent("App - Menu - Delegation");
            
            MenuItemSelected = MenuItemsEnum.Delegation;
            await PushAsync<DelegationViewModel>();
        }
        
        /// <summary>
        /// Goes through PushMain, like SavedReports and AdvancesList; detail pages such as
        /// Configuration go through PushAsync.
        /// </summary>
        private async Task SavedExpenses()
        {
            Analytics.TrackEvent("App - Menu - Expenses");
            
            MenuItemSelected = MenuItemsEnum.SavedExpenses;
            await PushMain<SavedExpensesViewModel>();
        }
        
        private async Task Configuration()
        {
            Analytics.TrackEvent("App - Menu - Settings");
            
            MenuItemSelected = MenuItemsEnum.Configuration;
            await PushAsync<ConfigurationViewModel>();
        }

        private async Task ManualTicket()
        {
            Analytics.TrackEvent("App - Menu - InsertManually");
            
            MenuItemSelected = MenuItemsEnum.ManualTicket;
            await PushAsync<ExpenseViewModel>();
        }
        
        private async Task PerDiemExpense()
        {
            Analytics.TrackEvent("App - Menu - PerDiemExpense");
            
            MenuItemSelected = MenuItemsEnum.PerDiemExpense;
            await PushAsync<PerDiemWizardViewModel>();
        }
        
        private async Task MileageTicket()
        {
            Analytics.TrackEvent("App - Menu - CreateMilleage");
            
            MenuItemSelected = MenuItemsEnum.MileageTicket;
            await PushAsync<MileageExpenseViewModel>();
        }

        /// <summary>
        /// Async void and passed to Command directly as an Action, unlike its Task-returning
        /// siblings.
        /// </summary>
        private async void Notifications()
        {
            Analytics.TrackEvent("App - Menu - Notifications");
            
            MenuItemSelected = MenuItemsEnum.Notification;
            await PushAsync<NotificationsViewModel>();
        }

        private async Task SavedReports()
        {
            Analytics.TrackEvent("App - Menu - Reports");
            
            MenuItemSelected = MenuItemsEnum.SavedReports;
            await PushMain<SavedReportViewModel>();
        }

        private async Task NewReport()
        {
            Analytics.TrackEvent("App - Menu - NewReport");
            
            MenuItemSelected = MenuItemsEnum.NewReport;
            await PushAsync<NewReportViewModel>();
        }

        /// <summary>
        /// Opens ReportViewModel with a ReportParameters whose CreateFastReport is true.
        /// </summary>
        private async Task CreateFastReport()
        {
            Analytics.TrackEvent("App - Menu - FastReport");
            
            MenuItemSelected = MenuItemsEnum.CreateFastReport;
            
            var param = new ReportParameters(){CreateFastReport = true};
            await PushAsync<ReportViewModel,ReportParameters>(param);
        }
        
        private async Task AdvancesList()
        {
            Analytics.TrackEvent("App - Menu - Advances");
            
            MenuItemSelected = MenuItemsEnum.Advances;
            await PushMain<SavedAdvanceViewModel>();
        }
        
        private async Task CustomCompanyInternalInformation()
        {
            Analytics.TrackEvent("App - Menu - InternalInformation");
            
            MenuItemSelected = MenuItemsEnum.CustomCompanyInternalInformation;
            await PushAsync<CustomCompanyInternalInformationViewModel>();
        }

        /// <summary>
        /// Shared helper: starts navigation through the navigation service, then closes the drawer
        /// and clears MenuItemSelected.
        /// </summary>
        private async Task PushAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            _navigation.PushAsync<TViewModel>();
            await CloseMenu();
        }

        /// <summary>
        /// Same as above with a parameter object; TParam must be a class with a parameterless
        /// constructor.
        /// </summary>
        private async Task PushAsync<TViewModel,TParam>(TParam parameters) where TViewModel : BaseViewModel where TParam: class, new()
        {
            _navigation.PushAsync<TViewModel,TParam>(parameters);
            await CloseMenu();
        }
        
        /// <summary>
        /// PushMain variant; NotifyLoadingIfNecessary runs before the navigation call, then the
        /// drawer closes.
        /// </summary>
        private async Task PushMain<TViewModel>() where TViewModel : BaseViewModel
        {
            NotifyLoadingIfNecessary<TViewModel>();
            _navigation.PushMain<TViewModel>();
            await CloseMenu();
        }
        
        /// <summary>
        /// Parameterised PushMain used by PickPdf and PickExpense to pass the modal type.
        /// </summary>
        private async Task PushMain<TViewModel,TParam>(TParam parameters) where TViewModel : BaseViewModel where TParam: class, new()
        {
            NotifyLoadingIfNecessary<TViewModel>();
            _navigation.PushMain<TViewModel,TParam>(parameters);
            await CloseMenu();
        }

        /// <summary>
        /// Hides the drawer and resets the selected entry to None. It completes synchronously and
        /// throws if the main page is not a MasterDetailPage.
        /// </summary>
        private async Task CloseMenu()
        {
            ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).IsPresented = false;
            MenuItemSelected = MenuItemsEnum.None;
        }

        private void NotifyLoadingIfNecessary<TViewModel>()
        {
            _ = (MasterDetailPage)Xamarin.Forms.Application.Current.MainPage;
        }

        /// <summary>
        /// Leaves delegation and returns to the signed-in user; when offline it only shows a toast
        /// and changes nothing.
        /// </summary>
        private async Task BackToLoggedUser()
        {
            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(AppResources.CommonResources_CheckNetwork, ToastNotificationType.Error);
                return;
            }

            // Delegation state is cleared before notifications are restored and before the
            // synchronization page opens.
            _profileManager.CleanUserDelegated();

            // Notification subscriptions are restored only if they were on before impersonation
            // began.
            if (_profileManager.WereNotificationsEnabledBeforeImpersonation())
            {
                _profileManager.SubscribeNotifications();
            }

            // The drawer closes and MenuItemSelected resets before the synchronization page is
            // queued.
            await CloseMenu();

            // The push is queued on the main thread; BackToLoggedUser returns without waiting for
            // it.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                // Requests a full synchronization and marks it as a return to the logged user.
                var navigationParameter = new FirstSynchronizationParameters
                {
                    FirstSynchronizationType = NavigationParameters.FirstSynchronizationType.SynchronizeAll,
                    BackToLoggedUser = true
                };
                await Navigation.PushAsync<FirstSynchronizationViewModel, FirstSynchronizationParameters>(navigationParameter);
            });
        }
    }
}
