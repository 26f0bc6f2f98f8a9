/*
 * Drives the login screen: it shows the login view, a connectivity error, a password-changed
 * screen or a mail-sent screen, and turns an authorization response into a logged-in session.
 * Other parts of the app steer it through MessagingCenter messages, which are subscribed in the
 * constructor and again on each appearance, and removed on disappearance. An AuthorizeResponse
 * message goes to the token manager for a token, then to the profile manager's Login; success
 * leads to the first-synchronization page, and failure clears the user and returns to the root
 * page. IsLoadingLogin, IsBusy and the connectivity error flag together decide whether the
 * activity indicator shows.
 */
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Resources;
using Galdetec.Service.Http.Interfaces;
using IdentityModel.Client;
using Microsoft.AppCenter;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Managers;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.Enum;

namespace Galdetec.App.ViewModels
{
    public class IdentityLoginViewModel : GaldetecBaseViewModel
    {
        private readonly IProfileService _profileService;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IResourceRepository _resourceRepository;
        private readonly ITokenManager _tokenManager;
        private readonly ISynchronizer _synchronizer;
        private readonly IProfileManager _profileManager;
        private readonly ISecureManager _secureManager;
        private readonly ITimeHandler _timeHandler;
        private string _userName;
        private string _password;
        private string _identityResponse;
        private bool _galdetecLoginVisible;
        /// <summary>
        /// Backing field for the error flag, written only through the private
        /// _connectivityErrorVisible property so that the related change notifications fire.
        /// </summary>
        private bool _connectivityErrorVisibleValue;
        private bool _pwdChangedVisible;
        private bool _showMailSent;
        private bool _isLoadingLogin;
        private ICommand _retryButtonCommand;
        private ICommand _redirectToLoginCommand;
        private bool _isValidCertificateFirstPage;

        public string UserName
        {
            get { return _userName; }
            set
            {
                if (string.Equals(_userName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                {
                    return;
                }

                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public string IdentityResponse
        {
            get { return _identityResponse; }
            set
            {
                if (string.Equals(_identityResponse, value, StringComparison.Ordinal))
                {
                    return;
                }

                _identityResponse = value;
                OnPropertyChanged(nameof(IdentityResponse));
            }
        }

        public bool GaldetecLoginVisible
        {
            get => _galdetecLoginVisible;
            set
            {
                if (_galdetecLoginVisible == value)
                {
                    return;
                }

                _galdetecLoginVisible = value;
                OnPropertyChanged(nameof(GaldetecLoginVisible));
            }
        }

        /// <summary>
        /// Private wrapper over the backing field that raises change notifications for
        /// ConnectivityErrorVisible and ShouldShowActivityIndicator, because the indicator is
        /// hidden whenever the error shows.
        /// </summary>
        private bool _connectivityErrorVisible
        {
            get => _connectivityErrorVisibleValue;
            set
            {
                if (_connectivityErrorVisibleValue == value)
                {
                    return;
                }

                _connectivityErrorVisibleValue = value;
                OnPropertyChanged(nameof(ConnectivityErrorVisible));
                OnPropertyChanged(nameof(ShouldShowActivityIndicator));
                OnPropertyChanged(nameof(_connectivityErrorVisible));
            }
        }


        /// <summary>
        /// Public flag bound by the view; its setter writes through the private wrapper, so setting
        /// it raises the wrapper's notifications as well as its own.
        /// </summary>
        public bool ConnectivityErrorVisible
        {
            get => _connectivityErrorVisible;
            set
            {
                if (ConnectivityErrorVisible == value)
                {
                    return;
                }

                _connectivityErrorVisible = value;
                OnPropertyChanged(nameof(ShouldShowActivityIndicator));
                OnPropertyChanged(nameof(ConnectivityErrorVisible));
            }
        }

        public bool PwdChangedVisible
        {
            get => _pwdChangedVisible;
            set
            {
                if (_pwdChangedVisible == value)
                {
                    return;
                }

                _pwdChangedVisible = value;
                OnPropertyChanged(nameof(PwdChangedVisible));
            }
        }

        public bool ShowMailSent
        {
            get => _showMailSent;
            set
            {
                if (_showMailSent == value)
                {
                    return;
                }

                _showMailSent = value;
                OnPropertyChanged(nameof(ShowMailSent));
            }
        }

        /// <summary>
        /// True while either the base busy state or the login load is on, but never during a
        /// connectivity error; for example IsLoadingLogin true with the error shown gives false, so
        /// the spinner does not cover the error view. The setters of IsLoadingLogin and the error
        /// flag raise its change notification.
        /// </summary>
        public bool ShouldShowActivityIndicator => (IsBusy || IsLoadingLogin) && !ConnectivityErrorVisible;

        public bool IsLoadingLogin
        {
            get => _isLoadingLogin;
            set
            {
                if (_isLoadingLogin == value)
                {
                    return;
                }

                _isLoadingLogin = value;
                OnPropertyChanged(nameof(IsLoadingLogin));
                OnPropertyChanged(nameof(ShouldShowActivityIndicator));
            }
        }

        public ICommand RetryButtonCommand
        {
            get => _retryButtonCommand;
            set
            {
                if (Equals(_retryButtonCommand, value))
                {
                    return;
                }

                _retryButtonCommand = value;
                OnPropertyChanged(nameof(RetryButtonCommand));
            }
        }

        public ICommand RedirectToLoginCommand
        {
            get => _redirectToLoginCommand;
            set
            {
                if (Equals(_redirectToLoginCommand, value))
                {
                    return;
                }

                _redirectToLoginCommand = value;
                OnPropertyChanged(nameof(RedirectToLoginCommand));
            }
        }

        /// <summary>
        /// Starts true so no certificate modal shows until an invalid certificate is reported; each
        /// change re-evaluates the modal through ShouldShowModal.
        /// </summary>
        private bool _isValidCertificate = true;
        public bool IsValidCertificate
        {
            get => _isValidCertificate;
            set
            {
                if (_isValidCertificate == value)
                {
                    return;
                }

                _isValidCertificate = value;
                OnPropertyChanged(nameof(IsValidCertificate));
                ShouldShowModal();
            }
        }

        /// <summary>
        /// When true, ShouldShowModal suppresses the invalid-certificate modal, but changing this
        /// flag alone does not re-evaluate the modal; only a change of IsValidCertificate does.
        /// </summary>
        public bool IsValidCertificateFirstPage
        {
            get => _isValidCertificateFirstPage;
            set
            {
                if (_isValidCertificateFirstPage == value)
                {
                    return;
                }

                _isValidCertificateFirstPage = value;
                OnPropertyChanged(nameof(IsValidCertificateFirstPage));
            }
        }


        public IdentityLoginViewModel(
            IProfileManager profileManager,
            ITokenManager tokenManager,
            IProfileService profileService,
            IConnectivityManager connectivityManager,
            IResourceRepository resourceRepository,
            ISynchronizer synchronizer,
            ISecureManager secureManager,
            ITimeHandler timeHandler) : base(profileManager)
        {
            RetryButtonCommand = new Command(Retry);
            RedirectToLoginCommand = new Command(RedirectToLogin);
            _profileManager = profileManager;
            _tokenManager = tokenManager;
            _profileService = profileService;
            _connectivityManager = connectivityManager;
            _resourceRepository = resourceRepository;
            _synchronizer = synchronizer;
            _secureManager = secureManager;
            _timeHandler = timeHandler;

            // Starts in the loading state so the activity indicator shows until a handler clears
            // it; subscribing here lets messages sent before the page first appears reach the
            // handlers.
            IsLoadingLogin = true;
            Susbcriptions();
        }

        /// <summary>
        /// Sets ModalType to InvalidCertificate only when no connectivity error shows, both
        /// certificate flags are false and the network is up; any other combination clears it. For
        /// example, IsValidCertificate false, IsValidCertificateFirstPage false, no error and
        /// network on gives InvalidCertificate, while the same case with the network off gives
        /// None.
        /// </summary>
        private void ShouldShowModal()
        {
            if (!ConnectivityErrorVisible && !IsValidCertificate && !IsValidCertificateFirstPage && _connectivityManager.IsNetworkAvailable)
            {
                ModalType = FloatingModalTypeEnum.InvalidCertificate;
            }
            else
            {
                ModalType = FloatingModalTypeEnum.None;
            }

            // A connectivity error still on screen while the network is available again is cleared
            // by retrying, which also clears the modal just set.
            if (ConnectivityErrorVisible && _connectivityManager.IsNetworkAvailable)
            {
                Retry();
            }
        }

        /// <summary>
        /// Clears the modal and both views before navigating back to the root page; the navigation
        /// task is not awaited.
        /// </summary>
        private void Retry()
        {
            ModalType = FloatingModalTypeEnum.None;
            ConnectivityErrorVisible = false;
            GaldetecLoginVisible = false;
            Navigation.PushRootAsync();
        }

        /// <summary>
        /// Shows the login view in place of the error or password-changed screen, then returns to
        /// the root page without awaiting the navigation.
        /// </summary>
        private void RedirectToLogin()
        {
            GaldetecLoginVisible = true;
            ConnectivityErrorVisible = false;
            PwdChangedVisible = false;
            Navigation.PushRootAsync();
        }

        /// <summary>
        /// Picks the login view or the connectivity error view from current network availability,
        /// then renews the message subscriptions.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            if (_connectivityManager.IsNetworkAvailable)
            {
                GaldetecLoginVisible = true;
                ConnectivityErrorVisible = false;
            }
            else
            {
                GaldetecLoginVisible = false;
                ConnectivityErrorVisible = true;
            }

            // Unsubscribing first drops the subscriptions made by the constructor or an earlier
            // appearance, so the handlers are not registered twice; this also runs the base
            // disappearing logic.
            OnDisappearing();
            Susbcriptions();
        }

        /// <summary>
        /// Registers one handler per message name for this instance; only AuthorizeResponse reads
        /// its payload, and the other handlers ignore their argument.
        /// </summary>
        private void Susbcriptions()
        {
            MessagingCenter.Subscribe<AuthorizeResponse>(this, "AuthorizeResponse", AuthorizeResponse);
            MessagingCenter.Subscribe<object>(this, "ConnectivityError", ConnectivityError);
            MessagingCenter.Subscribe<object>(this, "ShowActivityIndicator", ShowActivityIndicator);
            MessagingCenter.Subscribe<object>(this, "HideActivityIndicator", HideActivityIndicator);
            MessagingCenter.Subscribe<object>(this, "ShowLoginPage", ShowLoginPage);
            MessagingCenter.Subscribe<object>(this, "ShowPwdChanged", ShowPwdChanged);
            MessagingCenter.Subscribe<object>(this, "ShowMailSent", ShowMailSentScreen);
        }

        /// <summary>
        /// Removes every subscription made in Susbcriptions; each removal uses the same message
        /// name and payload type as its subscription, which MessagingCenter needs in order to find
        /// it.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<object>(this, "ShowMailSent");
            MessagingCenter.Unsubscribe<object>(this, "ShowPwdChanged");
            MessagingCenter.Unsubscribe<object>(this, "ShowLoginPage");
            MessagingCenter.Unsubscribe<object>(this, "HideActivityIndicator");
            MessagingCenter.Unsubscribe<object>(this, "ShowActivityIndicator");
            MessagingCenter.Unsubscribe<object>(this, "ConnectivityError");
            MessagingCenter.Unsubscribe<AuthorizeResponse>(this, "AuthorizeResponse");
        }

        /// <summary>
        /// Runs as async void from the message handler, so the sender cannot await it; the loading
        /// flag stays on across the token request and the Login call.
        /// </summary>
        private async void AuthorizeResponse(AuthorizeResponse authorizeResponse)
        {
            IsLoadingLogin = true;
            var tokenResponse = await _tokenManager.GetToken(authorizeResponse);
            LoginResponse loginResponse = await _profileManager.Login(tokenResponse);

            if (loginResponse.IsSuccessful)
            {
                // On success, notifications are subscribed and the AppCenter user id is set to the
                // logged profile's login, so later AppCenter data is tied to that user.
                _profileManager.SubscribeNotifications();

                Profile logedProfile = _profileManager.GetLogedProfile();
                if (logedProfile != null)
                {
                    AppCenter.SetUserId(logedProfile.UserLogin);
                }

                // Records that the EULA still has to be accepted, only for a profile that has not
                // accepted it and is not a delegation.
                if (!logedProfile.EULAAccepted && !_profileManager.IsDelegation())
                {
                    _secureManager.Save("ShouldAcceptEULA", true);
                }

                // Stores the current UTC time from the time handler under this session key at the
                // moment login succeeds.
                _secureManager.Save("IxnezoSessionDuration", _timeHandler.GetUTCDate());
                // A first login leads to the FirstLogin synchronization, and any other successful
                // login leads to AfterLogout.
                await Navigation.PushAsync<FirstSynchronizationViewModel, FirstSynchronizationParameters>(new FirstSynchronizationParameters() { FirstSynchronizationType = loginResponse.IsFirstLogin ? FirstSynchronizationType.FirstLogin : FirstSynchronizationType.AfterLogout });
            }
            else
            {
                // A failed login clears the stored user, shows the incorrect-user message and
                // returns to the root page without awaiting the navigation.
                _profileManager.CleanLogedUser();
                Toast(AppResources.LoginPage_Incorrectuser);
                Navigation.PushRootAsync();
            }

            // Reached after either branch, so the indicator hides once navigation has been awaited
            // or started.
            IsLoadingLogin = false;
        }

        /// <summary>
        /// Switches to the error view and stops loading; ShouldShowActivityIndicator is false in
        /// any case while the error flag is on.
        /// </summary>
        private void ConnectivityError(object arg)
        {
            GaldetecLoginVisible = false;
            ConnectivityErrorVisible = true;
            IsLoadingLogin = false;
        }


        /// <summary>
        /// This handler and the next let other parts of the app drive the spinner through
        /// IsLoadingLogin.
        /// </summary>
        private void ShowActivityIndicator(object arg)
        {
            IsLoadingLogin = true;
        }

        private void HideActivityIndicator(object arg)
        {
            IsLoadingLogin = false;
        }

        /// <summary>
        /// Returns to the root page on request without changing any view flag.
        /// </summary>
        private void ShowLoginPage(object arg)
        {
            Navigation.PushRootAsync();
        }

        /// <summary>
        /// The password-changed and mail-sent screens exclude each other: each handler hides the
        /// login view, the error view and the other screen, and stops loading.
        /// </summary>
        private void ShowPwdChanged(object arg)
        {
            GaldetecLoginVisible = false;
            ConnectivityErrorVisible = false;
            PwdChangedVisible = true;
            ShowMailSent = false;
            IsLoadingLogin = false;
        }

        private void ShowMailSentScreen(object args)
        {
            GaldetecLoginVisible = false;
            ConnectivityErrorVisible = false;
            PwdChangedVisible = false;
            ShowMailSent = true;
            IsLoadingLogin = false;
        }
    }
}
