/*
 * Acts as the application root: it resolves repositories and managers from the Autofac container,
 * picks the first page to show, and pauses or resumes background trackers as the app sleeps and
 * wakes. OnAppStartup fills the fields that LoadInitialPage and the lifecycle hooks read. The
 * lifecycle hooks only touch trackers once BoostrapExecuted is set. A static Notification property
 * holds a pending notification until the initial page or the "OpenNotifications" message uses it.
 * Session timestamps kept in the secure manager feed analytics and a 24-hour forced logout for
 * accounts on two hard-coded email domains.
 */
using Galdetec.App.Core;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Views;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Interfaces;
using Galdetec.App.ViewModels;
using Autofac;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text;
using System.Collections.Generic;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services;
using Galdetec.App.Resources;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Plugin.FirebaseRemoteConfig;
using Galdetec.App.Pages;
using Galdetec.App.Services.Interfaces;
using Device = Xamarin.Forms.Device;
using Style = Xamarin.Forms.Style;

namespace Galdetec.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : GaldetecApplication
    {
        private IProfileRepository _profileRepository;
        private IStylePropertyRepository _stylePropertyRepository;
        private IResourceRepository _resourceRepository;
        /// <summary>
        /// Static so the static Notification setter can reach it. It stays null until OnAppStartup
        /// resolves it, so a notification assigned earlier is kept in memory but not stored.
        /// </summary>
        private static INotificationRepository _notificationRepository;


        private INotificationManager _notificationManager;
        private IProfileManager _profileManager;
        private ISecureManager _secureManager;
        private IUserSynchronizedManager _userSynchronizedManager;
        private IExpenseManager _expenseManager;
        private ILocalize _localize;
        private IResourceManager _resourceManager;
        private ITimeHandler _timeHandler;
        private IRootManager _rootManager;
        /// <summary>
        /// Pending notification shared by all App instances. It is reset to null once a page has
        /// shown it, so the same notification does not open twice.
        /// </summary>
        private static Galdetec.App.DTO.Notification _notification;
        public static Galdetec.App.DTO.Notification Notification
        {
            get
            {
                return _notification;
            }
            // Stores the value first, then persists it only if the repository is resolved, the
            // message is non-null and no stored notification has the same Id. Assigning the same
            // notification twice therefore stores it once. Assigning null only clears the pending
            // value.
            set
            {
                _notification = value;
                if (_notification != null && _notificationRepository != null && Notification.Message != null)
                {
                    if (_notificationRepository.Count(x => x.Id == _notification.Id) == 0)
                    {
                        _notificationRepository.Add(Notification);
                    }
                }
            }
        }
        string NavigationPageStyle = "NavigationPageStyle";
        public App()
        {
            InitializeComponent();
            // Placeholder page, shown until the startup navigation replaces MainPage.
            MainPage = new FirstActivityPage();
        }

        public App(Galdetec.App.DTO.Notification notification)
        {
            InitializeComponent();
            MainPage = new FirstActivityPage();
            // Goes through the property setter. When this constructor runs before OnAppStartup,
            // _notificationRepository is still null, so the notification is only held in memory
            // for LoadInitialPage to use.
            Notification = notification;
        }

        /// <summary>
        /// Blocks the calling thread, polling every 200 ms until Container is set, because
        /// _secureManager is only resolved during startup. The size limit 4e+6 is 4,000,000 bytes.
        /// A 5,000,000-byte PDF is replaced by an empty array, so an empty entry is still saved
        /// under the key.
        /// </summary>
        public void UploadPdf(byte[] pdfBytes)
        {
            while (Container == null)
            {
                Task.Delay(TimeSpan.FromMilliseconds(200)).GetAwaiter().GetResult();
            }

            //Se para la aplicación con este tamaño del pdf, así que si ocupa más de 4MB no se sube el pdf.
            if (pdfBytes.Length >= 4e+6)
                pdfBytes = new byte[0];

            _secureManager.Save("SharedPDFGaldetec", pdfBytes);
        }

        /// <summary>
        /// Resolves every repository and manager before anything else runs. The later steps and the
        /// page-selection code all read these fields.
        /// </summary>
        public override void OnAppStartup(IContainer container)
        {
            _profileRepository = container.Resolve<IProfileRepository>();
            _stylePropertyRepository = container.Resolve<IStylePropertyRepository>();
            _resourceRepository = container.Resolve<IResourceRepository>();
            _notificationRepository = container.Resolve<INotificationRepository>();

            _profileManager = container.Resolve<IProfileManager>();
            _secureManager = container.Resolve<ISecureManager>();
            _userSynchronizedManager = container.Resolve<IUserSynchronizedManager>();
            _expenseManager = container.Resolve<IExpenseManager>();
            _localize = container.Resolve<ILocalize>();
            _resourceManager = container.Resolve<IResourceManager>();
            _timeHandler = container.Resolve<ITimeHandler>();
            _notificationManager = container.Resolve<INotificationManager>();

            // Unsubscribing first means a repeated startup leaves only one handler. Without it, a
            // second subscription would open the notification page twice.
            MessagingCenter.Unsubscribe<Notification>(this, "OpenNotifications");
            MessagingCenter.Subscribe<Notification>(this, "OpenNotifications", async notification =>
            {
                await OpenNotifications(notification);
            });

            // Runs after _localize and _resourceManager are resolved, so the null-conditional
            // calls inside SetDeviceLanguageCulture actually execute here.
            SetDeviceLanguageCulture();

            CrossFirebaseRemoteConfig.Current.Init(false);

            _profileManager.GetNotificationStatus();

            Analytics.SetEnabledAsync(true);

            // Runs last because it relies on _profileManager and _secureManager being resolved.
            CheckDeviceIsRooted(container);
        }

        /// <summary>
        /// Also stores _rootManager, which LoadInitialPage checks later. While this method has not
        /// run, that check falls back to "not rooted".
        /// </summary>
        private void CheckDeviceIsRooted(IContainer container)
        {
            _rootManager = container.Resolve<IRootManager>();
            if (_rootManager.IsDeviceRooted())
            {
                Profile profile = _profileManager.GetActiveProfile();

                // The flag is saved before the event is sent. The analytics event is reported once
                // for as long as "InfoAlreadySent" stays in secure storage. The logout and
                // navigation below still happen on every start.
                if (!_secureManager.Get<bool>("InfoAlreadySent"))
                {
                    _secureManager.Save("InfoAlreadySent", true);

                    IDeviceInfoProvider deviceInfoProvider = container.Resolve<IDeviceInfoProvider>();
                    StringBuilder messageSB = new StringBuilder();
                    messageSB.AppendLine("This devices is rooted; ");
                    messageSB.AppendLine("Device Info => ");
                    messageSB.AppendLine("Operatin system: " + deviceInfoProvider.OS + "; ");
                    messageSB.AppendLine("App version: " + deviceInfoProvider.AppVersion + "; ");
                    if (profile != null)
                    {
                        messageSB.AppendLine("User info: The user " + profile.UserLogin + " works with a rooted device");
                    }

                    Analytics.TrackEvent(messageSB.ToString());
                }

                if (profile != null)
                {
                    // A rooted device never keeps a logged-in user; the active profile is cleared
                    // on each startup.
                    _profileManager.CleanLogedUser();
                }

                // Registers this App as the startup page provider. The root push is posted to the
                // main thread because page changes must run there.
                IViewNavigation navigation = container.Resolve<IViewNavigation>();
                navigation.SetStartupPageProvider(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    navigation.PushRootAsync();
                });

            }
        }

        /// <summary>
        /// Takes the culture from DependencyService rather than the _localize field, so the first
        /// line also works before OnAppStartup. The other two calls are skipped while their fields
        /// are null.
        /// </summary>
        private void SetDeviceLanguageCulture()
        {
            AppResources.Culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            _localize?.SetRegion();
            _resourceManager?.ChangeDeviceLanguage();
        }

        /// <summary>
        /// Acts only when MainPage is the master-detail layout built for a logged-in user.
        /// Otherwise nothing happens and Notification keeps its value.
        /// </summary>
        private async Task OpenNotifications(Notification notification)
        {
            MasterDetailPage masterPage = MainPage as MasterDetailPage;
            if (masterPage != null)
            {
                masterPage.IsPresented = false;
                // The two card-transaction actions are handed to the notification manager instead
                // of opening the notifications list.
                if (notification.Action == "CardTransactionReceivedNotMatch" || notification.Action == "CardTransactionReceivedMatch")
                {
                    await _notificationManager.ProcessCardTransactionNotification(notification);
                }
                else
                {
                    // Uses _viewfactory, which is only set by LoadInitialPage. This branch depends
                    // on the initial page having been built first.
                    masterPage.Detail = new NavigationPage(_viewfactory.CreatePage<NotificationsViewModel, Notification>(notification))
                    { Style = (Style)Xamarin.Forms.Application.Current.Resources[NavigationPageStyle] };
                }
                Notification = null;
            }
        }

        public override Page GetStartupPage(IViewFactory viewFactory, bool comesFromLoadingPage)
        {
            return LoadInitialPage(viewFactory, comesFromLoadingPage);
        }
        public override Page GetFirstActivityPage(IViewFactory viewFactory)
        {
            return viewFactory.CreatePage<FirstActivityViewModel>();
        }
        /// <summary>
        /// Stored by LoadInitialPage so that OpenNotifications can create pages later.
        /// </summary>
        IViewFactory _viewfactory;
        /// <summary>
        /// Checks in this order: rooted device, then active profile, then no profile. For an active
        /// profile it shows first synchronization if the user is not synchronized, else the licence
        /// page if its key exists, else the menu with saved expenses. Without a profile it clears
        /// the user and shows onboarding or login.
        /// </summary>
        public Page LoadInitialPage(IViewFactory viewFactory, bool comesFromLoadingPage)
        {
            _viewfactory = viewFactory;

            Page navPage;

            // Evaluates to false when CheckDeviceIsRooted has not run yet, because _rootManager is
            // then null.
            if (_rootManager?.IsDeviceRooted() ?? false)
            {
                navPage = new NavigationPage(viewFactory.CreatePage<RootedeDeviceViewModel>());
            }
            else if (_profileManager.GetActiveProfile() != null)
            {
                if (!_userSynchronizedManager.IsUserSynchronized())
                {
                    navPage = new NavigationPage(viewFactory.CreatePage<FirstSynchronizationViewModel>())
                    { BarTextColor = Color.White };

                    navPage.Style = (Style)Xamarin.Forms.Application.Current.Resources[NavigationPageStyle];
                    SetDeviceLanguageCulture();

                    return navPage;
                }
                // Only the presence of the key matters here, not its stored value.
                if (_secureManager.Contains("ShouldAcceptEULA"))
                {
                    navPage = new NavigationPage(viewFactory.CreatePage<EndUserLicenseAgreementViewModel>())
                    { BarTextColor = Color.White };

                    navPage.Style = (Style)Xamarin.Forms.Application.Current.Resources[NavigationPageStyle];
                    SetDeviceLanguageCulture();

                    return navPage;
                }

                BaseContentPage masterView = viewFactory.CreatePage<MenuViewModel>();
                masterView.Title = "Menu";
                masterView.SetUseSafeArea(true);
                masterView.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["MenuBackgroundColor"];

                //Creamos la navegación master-detail
                MasterDetailPage t = new MasterDetailPage();
                // comesFromLoadingPage is passed on to the saved-expenses page as its parameter.
                t.Detail = new NavigationPage(viewFactory.CreatePage<SavedExpensesViewModel, bool>(comesFromLoadingPage))
                {
                    Style = (Style)Xamarin.Forms.Application.Current.Resources[NavigationPageStyle]
                };

                t.Master = masterView;

                navPage = t;

                //Navegación desde notificación
                if (Notification != null)
                {
                    ((MasterDetailPage)navPage).Detail = new NavigationPage(viewFactory.CreatePage<NotificationDetailViewModel, Notification>(Notification))
                    { Style = (Style)Xamarin.Forms.Application.Current.Resources[NavigationPageStyle] };

                    // Cleared so a later call to LoadInitialPage does not replace Detail with the
                    // same notification again.
                    Notification = null;
                }

                //Para que no se vean los menús en flyout page
                NavigationPage.SetHasNavigationBar(((MasterDetailPage)navPage).Detail, false);
            }
            else
            {
                _profileManager.CleanLogedUser();
                // The condition amounts to "key missing or true". On a fresh install onboarding is
                // shown and false is saved, so the next start without a profile goes to login.
                if (!_secureManager.Contains("ShowTutorial") || (_secureManager.Contains("ShowTutorial") && _secureManager.Get<bool>("ShowTutorial")))
                {
                    navPage = new NavigationPage(new OnBoardingPage(viewFactory));
                    NavigationPage.SetHasNavigationBar(navPage, false);
                    _secureManager.Save("ShowTutorial", false);
                }
                else
                {
                    navPage = new NavigationPage(viewFactory.CreatePage<IdentityLoginViewModel>())
                    { BarTextColor = Color.White };
                    navPage.Style = (Style)Xamarin.Forms.Application.Current.Resources[NavigationPageStyle];
                }
            }


            // The early returns above apply the culture themselves. This call covers the rooted,
            // menu and no-profile paths.
            SetDeviceLanguageCulture();

            return navPage;
        }

        protected override void OnStart()
        {
            // Starts App Center with one key per platform and enables the Analytics and Crashes
            // services before base startup runs.
            AppCenter.Start("android=APPCENTER_ANDROID_SECRET;" + "ios=APPCENTER_IOS_SECRET", typeof(Analytics), typeof(Crashes));

            base.OnStart();
        }

        protected override void OnStarted()
        {
            // Skipped until bootstrap has run, because the trackers are resolved from Container.
            if (BoostrapExecuted)
            {
                var profile = _profileManager?.GetLogedProfile();
                if (profile != null)
                {
                    AppCenter.SetUserId(profile.UserLogin);
                }
                TicketTracker.RequestTicketStatesFromServer();
                MaintenanceTracker.Resume();
                MasterTracker.Resume();
                NotificationTracker.Resume();
                ApprovedReportTracker.Resume();
                ReportToReviewTracker.UpdateReportsToReview();

                if (_secureManager != null)
                {
                    // Uses the invariant culture so OnSlept can parse it with the same culture,
                    // whatever the device language is.
                    _secureManager.Save("InitAppSessionDateTime", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
                    SetIxnezoSessionStartTimeIfNotExists();
                }
            }
        }

        /// <summary>
        /// Pauses the trackers, then computes the session length from the start time saved in
        /// OnStarted or OnResumed.
        /// </summary>
        protected override void OnSlept()
        {
            if (BoostrapExecuted)
            {
                TicketTracker.SetBackgroundMode();
                ReportTracker.Pause();
                ReportToReviewTracker.Pause();
                MasterTracker.Pause();
                ApprovedReportTracker.Pause();
                NotificationTracker.Pause();
                MaintenanceTracker.Pause();
                AdvanceTracker.Pause();

                DateTime appOpenDate;
                if (_secureManager != null && DateTime.TryParse(_secureManager.Get<string>("InitAppSessionDateTime"), CultureInfo.InvariantCulture, DateTimeStyles.None, out appOpenDate))
                {
                    DateTime appCloseDate = DateTime.UtcNow;
                    // Example: a start saved at 10:00:00 and sleep at 10:00:25 gives 25, which is
                    // sent. A 45-second session is not sent, because only values below 30 are
                    // reported.
                    var diffSeconds = (int)appCloseDate.Subtract(appOpenDate).TotalSeconds;
                    // Deleted so a later sleep without a fresh start or resume finds no stale
                    // start time.
                    _secureManager.Delete("InitAppSessionDateTime");

                    if (diffSeconds < 30)
                    {
                        Analytics.TrackEvent("Session duration", new Dictionary<string, string> { { "Duration", diffSeconds.ToString() } });
                    }
                }
            }
        }

        protected override void OnResumed()
        {
            if (BoostrapExecuted)
            {
                // Stops the ticket tracker before asking the server for ticket states again.
                TicketTracker.Stop();
                TicketTracker.RequestTicketStatesFromServer();
                MaintenanceTracker.Resume();
                MasterTracker.Resume();
                NotificationTracker.Resume();
                ApprovedReportTracker.Resume();
                ReportTracker.UpdateExpenseReportAndAdvanceEntities();
                ReportToReviewTracker.UpdateReportsToReview();
                // Broadcasts to any subscriber that the app has returned from the background.
                MessagingCenter.Send(new object(), "ComeBackFromBackground");
                SetDeviceLanguageCulture();

                if (_secureManager != null)
                {
                    _secureManager.Save("InitAppSessionDateTime", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
                    SetIxnezoSessionStartTimeIfNotExists();

                    // Checked on resume only, after the start time has been ensured to exist.
                    CheckIXNEZOSessionExpiration();
                }

                if (_resourceManager != null)
                {
                    // Reloads the resources into memory after the culture has been applied above.
                    _resourceManager.LoadResourcesInMemory(false);
                }
            }
        }

        /// <summary>
        /// Saves the start time only if none exists yet. The 24-hour window therefore counts from
        /// the first recorded start, not from each resume.
        /// </summary>
        private void SetIxnezoSessionStartTimeIfNotExists()
        {
            var email = _profileManager.GetActiveProfile()?.UserLogin ?? string.Empty;

            //If App is opened by IXNEZO Login
            if (email != string.Empty && (email.EndsWith("@ixnezo.es") || email.EndsWith("@ixnezo.com")) && !_secureManager.Contains("IxnezoSessionDuration"))
            {
                _secureManager.Save("IxnezoSessionDuration", _timeHandler.GetUTCDate());
            }
        }

        private void CheckIXNEZOSessionExpiration()
        {
            var email = _profileManager.GetActiveProfile()?.UserLogin ?? string.Empty;

            if (email != string.Empty && (email.EndsWith("@ixnezo.es") || email.EndsWith("@ixnezo.com")))
            {
                var ixnezoSessionDateTime = _secureManager.Get<DateTime>("IxnezoSessionDuration");

                TimeSpan ixnezoSessionDuaration = TimeSpan.FromHours(24);

                // Example: a start saved at 08:00 UTC and a resume at 09:00 UTC the next day give
                // 25 hours, which exceeds 24, so "ForceLogout" is sent. Exactly 24 hours does not
                // trigger it, because the comparison is strict.
                if (_timeHandler.GetUTCDate() - ixnezoSessionDateTime > ixnezoSessionDuaration)
                {
                    MessagingCenter.Send(new object(), "ForceLogout");
                }
            }
        }

        /// <summary>
        /// These tracker properties resolve from Container on every access. Whether each access
        /// returns the same instance depends on how the container registers them.
        /// </summary>
        protected ITicketStateTracker TicketTracker => Container.Resolve<ITicketStateTracker>();

        protected IReportTracker ReportTracker => Container.Resolve<IReportTracker>();

        protected IApprovedReportTracker ApprovedReportTracker => Container.Resolve<IApprovedReportTracker>();

        protected IReportsToReviewTracker ReportToReviewTracker => Container.Resolve<IReportsToReviewTracker>();

        protected IMasterTracker MasterTracker => Container.Resolve<IMasterTracker>();

        protected IMaintenanceTracker MaintenanceTracker => Container.Resolve<IMaintenanceTracker>();

        protected INotificationTracker NotificationTracker => Container.Resolve<INotificationTracker>();

        protected IAdvanceTracker AdvanceTracker => Container.Resolve<IAdvanceTracker>();
    }
}
