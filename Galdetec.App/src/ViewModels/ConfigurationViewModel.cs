/*
 * Backs the settings screen. It loads the active profile and its per-user stored flags, builds the
 * currency and payment-type picker lists, and sends the user's choices to the profile service. A
 * choice is written to the local profile only when the service reports success. LoadData fills all
 * bound lists and flags; it runs from the constructor and again when a sync message for profiles,
 * payment types or a master group arrives. Resync waits for running report downloads through
 * one-shot event handlers before it navigates to the first-sync page. One problem form sends
 * either a support ticket or feedback, chosen by the private _feedback value that the feedback
 * commands set first.
 */
using Galdetec.App.Components;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Pages;
using Microsoft.AppCenter.Analytics;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using IDeviceInfoProvider = Galdetec.App.Core.Helpers.IDeviceInfoProvider;
using ToastNotificationType = Galdetec.App.Core.Helpers.ToastNotificationType;
using Galdetec.App.Core.Managers;
using Galdetec.App.Interfaces;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// Uses ProfileManager, Navigation, ModalType, IsFirstTime, Toast, ShowNotification and
    /// SubscribeToEvent from its base class. Each settable property here returns early when the new
    /// value equals the current one, so re-assigning the same value raises no change notification
    /// and runs no side effect.
    /// </summary>
    public class ConfigurationViewModel : GaldetecBaseViewModel
    {
        private readonly IProfileRepository _profileRepository;
        private readonly IReportManager _reportManager;
        private readonly IReportToReviewManager _reportToReviewManager;
        private readonly ICurrencyRepository _currencyRepository;
        private readonly ISynchronizer _synchronizer;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IProfileService _profileService;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IPaymentTypeRepository _paymentTypeRepository;
        /// <summary>
        /// Key-value store for per-user settings. Keys are "{IdMaster}NotificationsEnabled" and
        /// "SmartPhoto{IdMaster}", plus the impersonation key read by NotificationsVisible and the
        /// logged-user key read by SendProblem.
        /// </summary>
        private readonly ISecureManager _secureManager;
        private readonly IRatingService _ratingService;

        public ICurrencyRepository CurrencyRepository => _currencyRepository;
        public IPaymentTypeRepository PaymentTypeRepository => _paymentTypeRepository;

        private bool _isNotificationEnabled;
        public bool IsNotificationEnabled
        {
            get
            {
                return _isNotificationEnabled;
            }

            set
            {
                if (_isNotificationEnabled == value)
                {
                    return;
                }

                //Solo cuando se interactua con el slider se actualiza el estado de las notificaciones
                //Para no subscribirse a las notificaciones al inicio del programa o al reloguear aun habiendo mantenido las notificaciónes activadas en la anterior sesión
                if (UserProfile != null)
                {
                    // Both reads use the same per-user key. When the key is absent, the value from
                    // Get does not matter, because !settingsSaved on its own already forces the
                    // subscription call.
                    bool settingsSaved = _secureManager.Contains($"{UserProfile.IdMaster}NotificationsEnabled");
                    bool previousState = _secureManager.Get<bool>($"{UserProfile.IdMaster}NotificationsEnabled");

                    // Example: if the stored value is true and LoadData assigns true, no call is
                    // made. If the user then switches to false, the values differ and
                    // UnSubscribeNotifications runs. With no profile loaded, only the field
                    // changes.
                    if (!settingsSaved || value != previousState)
                    {
                        SetNotificationsEnabled(value);
                    }
                }

                _isNotificationEnabled = value;
                OnPropertyChanged(nameof(IsNotificationEnabled));
            }
        }

        /// <summary>
        /// Chooses between subscribing and unsubscribing through ProfileManager. It is reached only
        /// from the IsNotificationEnabled setter, after that setter's stored-state check.
        /// </summary>
        private void SetNotificationsEnabled(bool notificationsEnabled)
        {
            if (notificationsEnabled)
            {
                ProfileManager.SubscribeNotifications();
            }
            else
            {
                ProfileManager.UnSubscribeNotifications();
            }
        }

        private Profile _userProfile;
        public Profile UserProfile
        {
            get
            {
                return _userProfile;
            }

            set
            {
                if (Equals(_userProfile, value))
                {
                    return;
                }

                _userProfile = value;

                // UserName, IsFree and AvailableCredits are computed from the profile and have no
                // fields of their own, so they are notified here for bindings to re-read them.
                OnPropertyChanged(nameof(UserName));
                OnPropertyChanged(nameof(IsFree));
                OnPropertyChanged(nameof(AvailableCredits));
                OnPropertyChanged(nameof(UserProfile));
            }
        }

        /// <summary>
        /// Hides the notification option while the store holds the impersonation key. Only the
        /// presence of the key is checked; its value is not read.
        /// </summary>
        public bool NotificationsVisible => !_secureManager.Contains("impersonatedGaldetecUser");

        private bool _smartPhoto;
        public bool SmartPhoto
        {
            get
            {
                return _smartPhoto;
            }

            set
            {
                if (_smartPhoto == value)
                {
                    return;
                }

                _smartPhoto = value;
                OnPropertyChanged(nameof(SmartPhoto));

                // Persists the new value under the per-user key. SetSmartPhotoConfiguration
                // assigns SmartPhoto again with the same value, which the equality check above
                // turns into an immediate return, so there is no loop.
                SetSmartPhotoConfiguration(value);
            }
        }

        public string UserName
        {
            get
            {
                if (UserProfile == null)
                {
                    return "";
                }

                // Falls back to Email when UserName is null or empty. Returns "" when no profile
                // is loaded.
                return !string.IsNullOrEmpty(UserProfile.UserName) ? UserProfile.UserName : UserProfile.Email;
            }
        }

        /// <summary>
        /// Counts as free when no profile is loaded, as well as for the Free user type.
        /// </summary>
        public bool IsFree => UserProfile == null || UserProfile.UserType == UserTypeEnum.Free;

        private ObservableCollection<ExtendedPickerModel> _currenciesStr;
        /// <summary>
        /// Picker items built by LoadData in the same order as Currencies. A selection is matched
        /// back to a Currency by comparing Text to Name.
        /// </summary>
        public ObservableCollection<ExtendedPickerModel> CurrenciesStr
        {
            get
            {
                return _currenciesStr;
            }

            set
            {
                if (Equals(CurrenciesStr, value))
                {
                    return;
                }

                _currenciesStr = value;
                OnPropertyChanged(nameof(CurrenciesStr));
            }
        }

        private string _selectedCurrencyStr;
        /// <summary>
        /// Bound to the currency picker's selected text. Setting it can trigger a server update
        /// through SetDefaultUserCurrency, so LoadData assigns it only on the first load.
        /// </summary>
        public string SelectedCurrencyStr {
            get
            {
                return _selectedCurrencyStr;
            }

            set
            {
                if (string.Equals(_selectedCurrencyStr, value))
                {
                    return;
                }

                // When offline, a non-empty pick is rejected. The field is reset to the currency
                // whose Id matches the profile's CurrencyId, or to the first picker entry if none
                // matches. Raising the change moves the picker back before the toast. A null or
                // empty value skips this branch and also fails the next check, so it changes
                // nothing.
                if (!string.IsNullOrEmpty(value) && !_connectivityManager.IsNetworkAvailable)
                {
                    var userCurrency = Currencies.FirstOrDefault(c => c.Id == UserProfile.CurrencyId);

                    _selectedCurrencyStr = userCurrency != null 
                        ? CurrenciesStr.FirstOrDefault(x => x.Text == userCurrency.Name).Text
                        : CurrenciesStr.FirstOrDefault().Text;
                        
                    OnPropertyChanged(nameof(SelectedCurrencyStr));
                    
                    Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                    return;
                }

                if (value != null && value != string.Empty && _selectedCurrencyStr != value)
                {
                    _selectedCurrencyStr = value;
                    // SelectedCurrency becomes null when no currency has that name. In that case
                    // no server call is made, but the text is still kept and notified.
                    SelectedCurrency = Currencies.FirstOrDefault(x => x.Name == value);
                    if (SelectedCurrency != null)
                    {
                        SetDefaultUserCurrency(Currencies.FirstOrDefault(x => x.Name == value));
                    }

                    OnPropertyChanged(nameof(SelectedCurrencyStr));
                }

            }
        }     

        /// <summary>
        /// Runs as async void, so callers continue before the request finishes. It sends a request
        /// only when a profile exists and the currency Id differs from the profile's. Choosing the
        /// currency the profile already has therefore sends nothing.
        /// </summary>
        private async void SetDefaultUserCurrency(Currency defaultUserCurrency)
        {
            if (UserProfile != null && defaultUserCurrency != null && UserProfile.CurrencyId != defaultUserCurrency.Id)
            {
                var response = await _profileService.PutCurrencyId(defaultUserCurrency.Id);
                if (response)
                {
                    UserProfile.CurrencyId = defaultUserCurrency.Id;
                    // The local profile is updated only after the Put succeeded, and inside the
                    // synchronizer's no-synchronization context, which is disposed right after the
                    // write.
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _profileRepository.Update(UserProfile);
                    }
                    Toast(LiteralsHelper.GetLiteral("ConfigurationPage_CurrencyChanged"));
                }
                else
                {
                    Toast(LiteralsHelper.GetLiteral("ReportPage_RequestError"));
                }
            }
        }

        private IList<Currency> _currencies;
        /// <summary>
        /// Rebuilt as a new list on every LoadData. Because equality here is by reference, each
        /// reload raises a change.
        /// </summary>
        public IList<Currency> Currencies
        {
            get
            {
                return _currencies;
            }

            set
            {
                if (Equals(Currencies, value))
                    return;

                _currencies = value;
                OnPropertyChanged(nameof(Currencies));
            }
        }

        private Currency _selectedCurrency;
        public Currency SelectedCurrency
        {
            get
            {
                return _selectedCurrency;
            }

            set
            {
                if (Equals(_selectedCurrency, value))
                    return;

                _selectedCurrency = value;
                OnPropertyChanged(nameof(SelectedCurrency));
            }
        }

        private ObservableCollection<ExtendedPickerModel> _paymentMethodsStr;
        public ObservableCollection<ExtendedPickerModel> PaymentMethodsStr
        {
            get
            {
                return _paymentMethodsStr;
            }

            set
            {
                if (Equals(PaymentMethodsStr, value))
                {
                    return;
                }

                _paymentMethodsStr = value;
                OnPropertyChanged(nameof(PaymentMethodsStr));
            }
        }

        private string _selectedPaymentMethodStr;
        /// <summary>
        /// Bound to the payment picker's selected text. The list starts with the "without default"
        /// entry, whose text is EmptyDefaultPaymentMethod.
        /// </summary>
        public string SelectedPaymentMethodStr
        {
            get
            {
                return _selectedPaymentMethodStr;
            }

            set
            {
                if (string.Equals(_selectedPaymentMethodStr, value))
                {
                    return;
                }

                // Unlike the currency setter, this offline branch runs for any value, including
                // null or empty. It restores the text of the profile's PaymentTypeId, or the first
                // entry, which is the "without default" item.
                if (!_connectivityManager.IsNetworkAvailable)
                {
                    Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));

                    var userDefaultPaymentType = PaymentMethods.FirstOrDefault(c => c.Id == UserProfile.PaymentTypeId);
                    _selectedPaymentMethodStr = userDefaultPaymentType != null
                        ? PaymentMethodsStr.FirstOrDefault(x => x.Text == userDefaultPaymentType.Name).Text
                        : PaymentMethodsStr.FirstOrDefault().Text;

                    OnPropertyChanged(nameof(SelectedPaymentMethodStr));
                    return;
                }

                if (value != null && value != string.Empty && _selectedPaymentMethodStr != value)
                {
                    _selectedPaymentMethodStr = value;

                    // The IsNullOrEmpty part cannot be true here, since the outer check already
                    // excludes null and empty values. Only a match with the empty-entry text sets
                    // the flag.
                    IsEmptyPaymentMehtod = (string.IsNullOrEmpty(value) || value.Equals(EmptyDefaultPaymentMethod));
                    if (!IsEmptyPaymentMehtod)
                    {
                        // Null when no payment type has that name. SetDefaultPaymentType then
                        // returns without a request.
                        SelectedPaymentMethod = PaymentMethods.FirstOrDefault(x => x.Name == value);
                    }
                    else
                    {
                        // The "without default" choice is sent as Id 0. A profile with a non-zero
                        // PaymentTypeId then asks the server to clear it. A profile already at 0
                        // sends nothing.
                        SelectedPaymentMethod = new PaymentType
                        {
                            Id = 0,
                        };
                    }

                    SetDefaultPaymentType(SelectedPaymentMethod);

                    OnPropertyChanged(nameof(SelectedPaymentMethodStr));
                }
            }
        }

        /// <summary>
        /// Runs as async void, like SetDefaultUserCurrency. It sends only when the Id differs from
        /// the profile's PaymentTypeId. It updates the local profile inside a no-synchronization
        /// context only on success, and shows a toast for either outcome.
        /// </summary>
        private async void SetDefaultPaymentType(PaymentType selectedPaymentMethod)
        {
            if (UserProfile != null && selectedPaymentMethod != null && UserProfile.PaymentTypeId != selectedPaymentMethod.Id)
            {
                var response = await _profileService.PutDefaultPaymentMethod(selectedPaymentMethod.Id);
                if (response)
                {
                    UserProfile.PaymentTypeId = selectedPaymentMethod.Id != 0 ? selectedPaymentMethod.Id : 0;
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _profileRepository.Update(UserProfile);
                    }
                    Toast(LiteralsHelper.GetLiteral("ConfigurationPage_DefaultPaymentMethodChanged"));
                }
                else
                {
                    Toast(LiteralsHelper.GetLiteral("ReportPage_RequestError"));
                }
            }
        }

        private IList<PaymentType> _paymentMethods;
        public IList<PaymentType> PaymentMethods
        {
            get
            {
                return _paymentMethods;
            }

            set
            {
                if (Equals(PaymentMethods, value))
                    return;

                _paymentMethods = value;
                OnPropertyChanged(nameof(PaymentMethods));
            }
        }

        private PaymentType _selectedPaymentMethod;
        public PaymentType SelectedPaymentMethod
        {
            get
            {
                return _selectedPaymentMethod;
            }

            set
            {
                if (Equals(_selectedPaymentMethod, value))
                    return;

                _selectedPaymentMethod = value;
                OnPropertyChanged(nameof(SelectedPaymentMethod));
            }
        }

        private string _emptyDefaultPaymentMethod;
        /// <summary>
        /// Localized text for the leading picker entry with Id -1. The selected-text setter
        /// compares against it to detect the empty choice.
        /// </summary>
        public string EmptyDefaultPaymentMethod
        {
            get
            {
                return _emptyDefaultPaymentMethod;
            }
            set
            {
                if (string.Equals(_emptyDefaultPaymentMethod, value))
                {
                    return;
                }

                _emptyDefaultPaymentMethod = value;
                OnPropertyChanged(nameof(EmptyDefaultPaymentMethod));
            }
        }

        private bool _isEmptyPaymentMehtod;
        /// <summary>
        /// True when no default payment type is in effect. LoadData sets it to true first and
        /// clears it only when the profile's PaymentTypeId is found in the list.
        /// </summary>
        public bool IsEmptyPaymentMehtod
        {
            get
            {
                return _isEmptyPaymentMehtod;
            }
            set
            {
                if (_isEmptyPaymentMehtod == value)
                {
                    return;
                }

                _isEmptyPaymentMehtod = value;
                OnPropertyChanged(nameof(IsEmptyPaymentMehtod));
            }
        }

        private bool _hasPaymentMethods;
        /// <summary>
        /// Set only when the repository returns a list. If the Select call yields null, the
        /// previous value stays.
        /// </summary>
        public bool HasPaymentMethods
        {
            get
            {
                return _hasPaymentMethods;
            }
            set
            {
                if (_hasPaymentMethods == value)
                {
                    return;
                }

                _hasPaymentMethods = value;
                OnPropertyChanged(nameof(HasPaymentMethods));
            }
        }

        private bool _paymentTypeVisible;
        /// <summary>
        /// Shown only when the profile allows payment types and at least one exists. It is
        /// recomputed on each LoadData.
        /// </summary>
        public bool PaymentTypeVisible
        {
            get
            {
                return _paymentTypeVisible;
            }
            set
            {
                if (_paymentTypeVisible == value)
                {
                    return;
                }

                _paymentTypeVisible = value;
                OnPropertyChanged(nameof(PaymentTypeVisible));
            }
        }

        public string Version => _deviceInfoProvider.AppVersion;
        /// <summary>
        /// Example: with AvailableCredits 3 and TotalCredits 10, this gives the localized label
        /// followed by " 3/10". Returns an empty string without a profile.
        /// </summary>
        public string AvailableCredits
        {
            get
            {
                if (UserProfile == null)
                {
                    return string.Empty;
                }

                return string.Format("{0} {1}/{2}", LiteralsHelper.GetLiteral("ConfigurationPage_AvailableCredits"), UserProfile.AvailableCredits, UserProfile.TotalCredits);
            }
        }

        /// <summary>
        /// These expression-bodied commands create a new Command on every read, unlike the feedback
        /// commands below, which are stored once in the constructor.
        /// </summary>
        public ICommand LogoutCommand =>
           new Command(Logout);

        public ICommand ResyncAllCommand =>
           new Command(async () =>
           {
               await ResyncAll();
           });

        private ICommand _submitGoodFeedbackCommand;
        /// <summary>
        /// The feedback and store commands are assigned once in the constructor. Their setters
        /// exist so that bindings are notified.
        /// </summary>
        public ICommand SubmitGoodFeedbackCommand
        {
            get
            {
                return _submitGoodFeedbackCommand;
            }
            set
            {
                if (Equals(_submitGoodFeedbackCommand, value))
                {
                    return;
                }

                _submitGoodFeedbackCommand = value;
                OnPropertyChanged(nameof(SubmitGoodFeedbackCommand));
            }
        }

        private ICommand _submitNormalFeedbackCommand;
        public ICommand SubmitNormalFeedbackCommand
        {
            get
            {
                return _submitNormalFeedbackCommand;
            }
            set
            {
                if (Equals(_submitNormalFeedbackCommand, value))
                {
                    return;
                }

                _submitNormalFeedbackCommand = value;
                OnPropertyChanged(nameof(SubmitNormalFeedbackCommand));
            }
        }

        private ICommand _submitBadFeedbackCommand;
        public ICommand SubmitBadFeedbackCommand
        {
            get
            {
                return _submitBadFeedbackCommand;
            }
            set
            {
                if (Equals(_submitBadFeedbackCommand, value))
                {
                    return;
                }

                _submitBadFeedbackCommand = value;
                OnPropertyChanged(nameof(SubmitBadFeedbackCommand));
            }
        }

        private ICommand _openStoreCommand;
        public ICommand OpenStoreCommand
        {
            get
            {
                return _openStoreCommand;
            }
            set
            {
                if (Equals(_openStoreCommand, value))
                {
                    return;
                }

                _openStoreCommand = value;
                OnPropertyChanged(nameof(OpenStoreCommand));
            }
        }

        /// <summary>
        /// Order: the network check, then a yes/no confirmation, then either a deferred or an
        /// immediate resync. Declining the dialog does nothing beyond the tap analytics event.
        /// </summary>
        private async Task ResyncAll()
        {
            Analytics.TrackEvent("App - Settings - TapResych");

            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                return;
            }

            var result = await ShowNotification("", LiteralsHelper.GetLiteral("ConfigurationPage_PendingSynchronization"), LiteralsHelper.GetLiteral("ConfigurationPage_Yes"), LiteralsHelper.GetLiteral("ConfigurationPage_No"));

            if (result)
            {
                Analytics.TrackEvent("App - Settings - ConfirmResych");

                //Si estamos obteniendo los informes, esperamos a que acabe y luego continuamos con este proceso
                if (_reportManager.GettingApprovedReports() || _reportToReviewManager.GettingReportsToReview())
                {
                    // The loader popup is pushed on the main thread and not awaited. DoResyncAll
                    // later removes it by popping the whole popup stack.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PopupNavigation.Instance.PushAsync(new LoaderPopupPage(), true);
                    });

                    // One handler is attached for each manager that is still working. Each handler
                    // removes itself when it runs, so a later resync can attach again without
                    // stacking handlers.
                    if (_reportManager.GettingApprovedReports())
                    {
                        _reportManager.EndGettingApprovedReports += EndGettingApprovedReports;
                    }

                    if (_reportToReviewManager.GettingReportsToReview())
                    {
                        _reportToReviewManager.EndGettingReportsToReview += EndGettingReportsToReview;
                    }

                    // Returns without resyncing. The handlers below start DoResyncAll once both
                    // managers report that they are idle.
                    return;
                }

                await DoResyncAll();
            }
        }

        /// <summary>
        /// Clears any popups, such as the loader, before moving to the first-synchronization page.
        /// The pop is queued on the main thread and not awaited, so it can finish after the push
        /// starts.
        /// </summary>
        private async Task DoResyncAll()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    PopupNavigation.Instance.PopAllAsync(true);
                });
            }

            await Navigation.PushAsync<FirstSynchronizationViewModel>();
        }

        /// <summary>
        /// Example: if both downloads were running when resync was confirmed, whichever handler
        /// fires first sees the other manager still busy and does nothing. The second handler finds
        /// both idle and starts the resync.
        /// </summary>
        private async void EndGettingReportsToReview(bool? obj)
        {
            _reportToReviewManager.EndGettingReportsToReview -= EndGettingReportsToReview;

            if (!_reportManager.GettingApprovedReports() && !_reportToReviewManager.GettingReportsToReview())
            {
                await DoResyncAll();
            }
        }

        /// <summary>
        /// Mirrors EndGettingReportsToReview for the approved-reports event. It detaches itself
        /// first and resyncs only when neither manager is still busy.
        /// </summary>
        private async void EndGettingApprovedReports(bool? arg1, bool? arg2)
        {
            _reportManager.EndGettingApprovedReports -= EndGettingApprovedReports;

            if (!_reportManager.GettingApprovedReports() && !_reportToReviewManager.GettingReportsToReview())
            {
                await DoResyncAll();
            }
        }

        /// <summary>
        /// Saves under the per-user SmartPhoto key. This needs UserProfile to be set, because
        /// IdMaster is read from it.
        /// </summary>
        private void SetSmartPhotoConfiguration(bool smartPhoto)
        {
            _secureManager.Save($"SmartPhoto{UserProfile.IdMaster}", smartPhoto);
            SmartPhoto = smartPhoto;
        }


        /// <summary>
        /// Dependency order matters: all fields must be assigned before LoadData, which reads the
        /// secure store and both repositories.
        /// </summary>
        public ConfigurationViewModel(IPaymentTypeRepository paymentTypeRepository, IProfileRepository profileRepository, ICurrencyRepository currencyRepository, ISynchronizer synchronizer, IConnectivityManager connectivityManager, IProfileService profileService, IDeviceInfoProvider deviceInfoProvider, IProfileManager profileManager, ISecureManager secureManager, IRatingService ratingService, IReportManager reportManager, IReportToReviewManager reportToReviewManager) : base(profileManager)
        {
            _profileRepository = profileRepository;
            _currencyRepository = currencyRepository;
            _synchronizer = synchronizer;
            _connectivityManager = connectivityManager;
            _profileService = profileService;
            _deviceInfoProvider = deviceInfoProvider;
            _secureManager = secureManager;
            _paymentTypeRepository = paymentTypeRepository;
            _ratingService = ratingService;
            _reportToReviewManager = reportToReviewManager;
            _reportManager = reportManager;

            UserProfile = ProfileManager.GetActiveProfile();

            ShowFeedBack = false;
            // Starts enabled so the first SendProblem call is not blocked by its re-entry guard.
            CanSendProblem = true;

            SendProblemCommand = new Command(async () => await SendProblem());
            SubmitGoodFeedbackCommand = new Command(SubmitGoodFeedback);
            SubmitNormalFeedbackCommand = new Command(SubmitNormalFeedback);
            SubmitBadFeedbackCommand = new Command(SubmitBadFeedback);
            OpenStoreCommand = new Command(OpenStore);

            // Handlers are registered before the first load. LoadData runs with IsFirstTime still
            // as set by the base, so the currency selection is made only on this first pass.
            Subscriptions();
            LoadData();
        }

        #region Subscriptions

        /// <summary>
        /// Re-runs LoadData when profile or payment-type entities finish syncing, or when a whole
        /// sync group containing "master" finishes. The null-conditional call with == true skips
        /// messages that have no group.
        /// </summary>
        private void Subscriptions()
        {
            SubscribeToEvent<EntitySynchronizationFinished>(msg =>
            {
                if (msg.EntityType == typeof(Data.Entities.Profile) || msg.EntityType == typeof(Data.Entities.PaymentType))
                {
                    LoadData();
                }
            });

            SubscribeToEvent<SynchronizationFinished>(msg =>
            {
                if (msg.Group?.Contains("master") == true)
                {
                    LoadData();
                }
            });
        }
        #endregion

        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #region private methods

        /// <summary>
        /// Clears the logged user through ProfileManager and then resets navigation to the root.
        /// PushRootAsync is not awaited.
        /// </summary>
        private void LogoutIdentity()
        {
            Analytics.TrackEvent("App - Settings - Logout");

            ProfileManager.CleanLogedUser();

            Navigation.PushRootAsync();
        }

        /// <summary>
        /// Re-reads the active profile first, because every stored key and repository filter below
        /// uses its IdMaster.
        /// </summary>
        private void LoadData()
        {
            UserProfile = ProfileManager.GetActiveProfile();

            // A missing flag is written as false before assigning. After that, the
            // IsNotificationEnabled setter finds a stored value equal to the new one and makes no
            // subscription call.
            if (_secureManager.Contains($"{UserProfile.IdMaster}NotificationsEnabled"))
            {
                IsNotificationEnabled = _secureManager.Get<bool>($"{UserProfile.IdMaster}NotificationsEnabled");
            }
            else
            {
                _secureManager.Save($"{UserProfile.IdMaster}NotificationsEnabled", false);
                IsNotificationEnabled = false;
            }

            // Assigning SmartPhoto also saves the value again through its setter, whenever the
            // value differs from the current field.
            if (_secureManager.Contains($"SmartPhoto{UserProfile.IdMaster}"))
            {
                SmartPhoto = _secureManager.Get<bool>($"SmartPhoto{UserProfile.IdMaster}");
            }
            else
            {
                _secureManager.Save($"SmartPhoto{UserProfile.IdMaster}", false);
                SmartPhoto = false;
            }

            // Builds Currencies and the picker items together from the profile's non-removed
            // currencies, keeping both in the same order.
            var pickerModels = new ObservableCollection<ExtendedPickerModel>();
            Currencies = new List<Currency>();
            var currenciesList = _currencyRepository.Select(x => !x.IsRemoved && x.IdProfile == UserProfile.IdMaster);
            if (currenciesList != null)
            {
                foreach (var currency in currenciesList)
                {
                    Currencies.Add(currency);
                    pickerModels.Add(new ExtendedPickerModel(currency.Id, currency.Name, currency.Hits));
                }
            }

            CurrenciesStr = pickerModels;

            EmptyDefaultPaymentMethod = LiteralsHelper.GetLiteral("ConfigurationPage_WithoutDefaultPaymentMethod");

            // The payment picker always starts with the Id -1 "without default" entry, even when
            // the profile has no payment types. Only types with UserId 0 belong to the profile's
            // list.
            var paymentMethodsList = new ObservableCollection<ExtendedPickerModel> { new ExtendedPickerModel(-1, EmptyDefaultPaymentMethod, 0) };
            PaymentMethods = new List<PaymentType>();
            var paymentsList = _paymentTypeRepository.Select(x => x.IdProfile == UserProfile.IdMaster && x.UserId == 0 && !x.IsRemoved);
            if (paymentsList != null)
            {
                foreach (var paymentType in paymentsList)
                {
                    paymentMethodsList.Add(new ExtendedPickerModel(paymentType.Id, paymentType.Name, paymentType.Hits));
                    PaymentMethods.Add(paymentType);
                }

                PaymentMethodsStr = paymentMethodsList;

                HasPaymentMethods = PaymentMethods != null && PaymentMethods.Any();
            }

            IsEmptyPaymentMehtod = true;
            PaymentTypeVisible = UserProfile.PaymentTypeVisible && HasPaymentMethods;
            // Assigning the selected text runs its setter. Online, that calls
            // SetDefaultPaymentType with the profile's own payment type, whose Id equals
            // PaymentTypeId, so no request is sent. If the Id is not in the list, the text keeps
            // its previous value.
            if (UserProfile.PaymentTypeId != 0)
            {
                var selectedPaymentType = PaymentMethods.FirstOrDefault(x => x.Id == UserProfile.PaymentTypeId);
                if (selectedPaymentType != null)
                {
                    SelectedPaymentMethodStr = selectedPaymentType.Name;
                    IsEmptyPaymentMehtod = false;
                }
            }

            // The currency picker is set only on the first load. If the profile's currency is
            // missing, the first entry is used; online, its different Id is then sent to the
            // service. An empty list yields string.Empty, which the setter ignores.
            if (IsFirstTime)
            {
                var userCurrency = Currencies.FirstOrDefault(c => c.Id == UserProfile.CurrencyId);

                SelectedCurrencyStr = userCurrency == null
                    ? CurrenciesStr.FirstOrDefault()?.Text ?? string.Empty
                    : CurrenciesStr.FirstOrDefault(x => x.Text == userCurrency.Name).Text;
            }

            OnPropertyChanged(nameof(UserName));
            OnPropertyChanged(nameof(IsFree));

            // Cleared after the first pass, so sync-triggered reloads leave the currency picker as
            // the user left it.
            IsFirstTime = false;
        }

        private void Logout()
        {
            LogoutIdentity();
        }

        public ICommand ReportAProblemCommand =>
          new Command(ReportAProblem);

        /// <summary>
        /// Resets _feedback to None so the shared problem form sends a support ticket instead of
        /// feedback.
        /// </summary>
        private void ReportAProblem()
        {
            _feedback = FeedbackEnum.None;
            ModalType = FloatingModalTypeEnum.ReportProblem;
        }

        public ICommand PrivacyPolicyCommand =>
          new Command(PrivacyPolicy);

        private void PrivacyPolicy()
        {
            // The URL comes from a localized resource and opens in the system-preferred browser.
            // The returned task is not awaited.
            Browser.OpenAsync(LiteralsHelper.GetLiteral("ConfigurationPage_PrivacyPolicyLink"), BrowserLaunchMode.SystemPreferred);
        }

        public ICommand ReportFeedbackCommand =>
          new Command(ReportFeedback);

        /// <summary>
        /// Opens the feedback modal. The face commands then decide which path follows.
        /// </summary>
        private void ReportFeedback()
        {
            Analytics.TrackEvent("App - Settings - Feedback - TapFeedbackLink");

            ModalType = FloatingModalTypeEnum.FeedBack;
        }

        private bool _showFeedBack;
        public bool ShowFeedBack
        {
            get
            {
                return _showFeedBack;
            }
            set
            {
                if (_showFeedBack == value)
                {
                    return;
                }

                _showFeedBack = value;

                OnPropertyChanged(nameof(ShowFeedBack));
            }
        }

        private Command _sendProblemCommand;

        public Command SendProblemCommand
        {
            get
            {
                return _sendProblemCommand;
            }
            set
            {
                if (Equals(_sendProblemCommand, value))
                {
                    return;
                }

                _sendProblemCommand = value;

                OnPropertyChanged(nameof(SendProblemCommand));
            }
        }
        private bool _isMessageVisible;

        public bool IsMessageVisible
        {
            get
            {
                return _isMessageVisible;
            }
            set
            {
                if (_isMessageVisible == value)
                {
                    return;
                }

                _isMessageVisible = value;

                OnPropertyChanged(nameof(IsMessageVisible));
            }
        }
        private string _subject;

        public string Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                if (string.Equals(_subject, value))
                {
                    return;
                }

                _subject = value;

                OnPropertyChanged(nameof(Subject));
            }
        }

        private string _comments;

        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                if (string.Equals(_comments, value))
                {
                    return;
                }

                _comments = value;

                OnPropertyChanged(nameof(Comments));
            }
        }

        /// <summary>
        /// Selects the endpoint in SendProblem: None sends a ticket, and any other value sends
        /// feedback. SendProblem resets it to None when it finishes.
        /// </summary>
        private FeedbackEnum _feedbackValue = FeedbackEnum.None;

        private FeedbackEnum _feedback
        {
            get
            {
                return _feedbackValue;
            }
            set
            {
                if (_feedbackValue == value)
                    return;

                _feedbackValue = value;

                OnPropertyChanged(nameof(_feedback));
            }
        }

        private bool _canSendProblem;
        /// <summary>
        /// Re-entry guard for SendProblem. It is false while a send is in progress and restored on
        /// every path that returns or completes normally.
        /// </summary>
        public bool CanSendProblem
        {
            get
            {
                return _canSendProblem;
            }

            set
            {
                if (_canSendProblem == value)
                {
                    return;
                }

                _canSendProblem = value;

                OnPropertyChanged(nameof(CanSendProblem));
            }
        }

        /// <summary>
        /// Guards against double taps, waits briefly, validates, builds the message, and calls the
        /// endpoint chosen by _feedback. Validation failures re-enable sending immediately.
        /// </summary>
        private async Task SendProblem()
        {
            IsMessageVisible = false;

            if (!CanSendProblem)
            {
                return;
            }

            CanSendProblem = false;
            await Task.Delay(250);

            if (!Validate())
            {
                CanSendProblem = true;
                return;
            }

            // The logged-in user's IdMaster is stored as a string under its key and converted to
            // int to look up the profile that provides Email and UserLogin.
            var user = Convert.ToInt32(_secureManager.Get<string>("logedcaptiouser"));

            var userProfile = _profileRepository.FirstOrDefault(x => x.IdMaster == user);

            // Appends the OS, app version, language and user email to the typed comments, one per
            // line, so every message carries device context.
            var comments = $"{Comments}" +
                $"\nOS: {_deviceInfoProvider.OS}" +
                $"\nAPP Version: {_deviceInfoProvider.AppVersion}. " +
                $"\nLanguage: {_deviceInfoProvider.Language} " +
                $"\nUser: {userProfile.Email}";

            if (_feedback == FeedbackEnum.None)
            {
                var zendekResponse = await _profileService.ZendeskTicket(userProfile.UserLogin, Subject, comments);

                // A timeout response counts as sent, like success. The success modal is shown and
                // the form fields are cleared. Any other result, or a null response, shows an
                // error toast and keeps the text.
                if (zendekResponse != null && (zendekResponse.Succeeded || zendekResponse.StatusCode == System.Net.HttpStatusCode.RequestTimeout))
                {
                    ModalType = FloatingModalTypeEnum.SubmitProblem;
                    Subject = string.Empty;
                    Comments = string.Empty;
                }
                else
                {
                    MessagingCenter.Send(LiteralsHelper.GetLiteral("ReportProblemPage_ErrorSending"), "ShowToastMessage");
                }
            }
            else
            {
                var feedbackResponse = await _profileService.FeedBack(userProfile.UserLogin, Subject, comments);
                if (feedbackResponse != null && (feedbackResponse.Succeeded || feedbackResponse.StatusCode == System.Net.HttpStatusCode.RequestTimeout))
                {
                    ModalType = FloatingModalTypeEnum.SubmitProblem;
                    Subject = string.Empty;
                    Comments = string.Empty;
                }
                else
                {
                    MessagingCenter.Send(LiteralsHelper.GetLiteral("ReportProblemPage_ErrorSending"), "ShowToastMessage");
                }
            }

            // Runs after either branch, so the next form opening starts as a plain problem report
            // unless a face command sets _feedback again.
            CanSendProblem = true;
            _feedback = FeedbackEnum.None;
        }

        /// <summary>
        /// The happy face leads to the feedback-submitted modal instead of the problem form.
        /// OpenStore is the separate command that leads to the store.
        /// </summary>
        private void SubmitGoodFeedback()
        {
            _feedback = FeedbackEnum.Good;
            ModalType = FloatingModalTypeEnum.SubmitFeedBack;
        }

        /// <summary>
        /// The neutral and sad faces reuse the problem form. The _feedback value they set makes
        /// SendProblem call FeedBack instead of ZendeskTicket.
        /// </summary>
        private void SubmitNormalFeedback()
        {
            _feedback = FeedbackEnum.Normal;
            Analytics.TrackEvent("App - Settings - Feedback - NeutralFace");

            OpenReportAProblem();
        }

        private void SubmitBadFeedback()
        {
            _feedback = FeedbackEnum.Bad;
            Analytics.TrackEvent("App - Settings - Feedback - SadFace");

            OpenReportAProblem();
        }

        /// <summary>
        /// Clears Subject and Comments so text left from an earlier report does not carry over into
        /// the new form.
        /// </summary>
        private void OpenReportAProblem()
        {
            ModalType = FloatingModalTypeEnum.ReportProblem;
            Subject = string.Empty;
            Comments = string.Empty;
        }

        /// <summary>
        /// Records the happy-face event and then hands off to the rating service to show the store.
        /// </summary>
        private void OpenStore()
        {
            Analytics.TrackEvent("App - Settings - Feedback - HappyFace");

            _ratingService.ShowStore();
        }

        /// <summary>
        /// Checks network, then subject, then comments. The first failure shows its own toast and
        /// stops, so only one message appears per attempt.
        /// </summary>
        private bool Validate()
        {

            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                return false;
            }

            if (string.IsNullOrEmpty(Subject))
            {
                Toast(LiteralsHelper.GetLiteral("ReportProblemPage_ProblemWithoutTitle"));
                return false;
            }

            if (string.IsNullOrEmpty(Comments))
            {
                Toast(LiteralsHelper.GetLiteral("ReportProblemPage_ProblemWithoutComment"));
                return false;
            }

            return true;
        }

        #endregion
    }
}
