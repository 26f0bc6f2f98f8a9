/*
 * Prepares the app when the startup page appears and then hands off to the root page. OnAppearing
 * runs its steps in a fixed order on the calling thread: it loads resources into memory,
 * synchronizes an already-synchronized active user, copies the active profile's stored colors and
 * logo into application resources, and registers message-center handlers. Navigation is posted to
 * the main thread last, so it runs only after all of these steps and OnAppearing itself have
 * returned. The active profile from ProfileManager decides which of these steps do anything; with
 * no active profile, only resource loading, message handlers and navigation take effect.
 */
using Galdetec.App.Core;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Synchronizers;
using Xamarin.Forms;
using Xamarin.Plugin.FirebaseRemoteConfig;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.ViewModels
{

    public class FirstActivityViewModel : GaldetecBaseViewModel
    {
        private readonly IResourceRepository _resourceRepository;
        private readonly IStylePropertyRepository _stylePropertyRepository;
        private readonly ISynchronizer _synchronizer;
        private readonly IUserSynchronizedManager _userSynchronizedManager;
        private readonly IResourceManager _resourceManager;
        private readonly INotificator _notificator;
        private readonly ISecureManager _secureManager;
        private readonly IMaintenanceManager _maintenanceManager;
        private readonly IFirebaseRemoteConfig _config;

        public FirstActivityViewModel(
            IResourceRepository resourceRepository, IProfileManager profileManager, ITokenManager tokenManager,IStylePropertyRepository stylePropertyRepository, ISynchronizer synchronizer, IUserSynchronizedManager userSynchronizedManager,
            IResourceManager resourceManager, INotificator notificator, ISecureManager secureManager, IMaintenanceManager maintenanceManager) : base(profileManager)
        {
            _resourceRepository = resourceRepository;
            _stylePropertyRepository = stylePropertyRepository;
            _synchronizer = synchronizer;
            _userSynchronizedManager = userSynchronizedManager;
            _resourceManager = resourceManager;
            _notificator = notificator;
            _secureManager = secureManager;
            _maintenanceManager = maintenanceManager;
            _config = CrossFirebaseRemoteConfig.Current;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            LoadResources();

            LoadData();

            LoadStyleProperties();

            LoadThemeLogo();

            LoadSubscriptions();

            Device.BeginInvokeOnMainThread(NavigateToInitialPage);
        }

        private void LoadSubscriptions()
        {
            // This should not go here, we can't have a syncronized manager perform
            // a call to the view model.
            MessagingCenter.Unsubscribe<PreconditionFailedCreatingReport>(this, "CannotCreateReport");

            MessagingCenter
                .Subscribe<PreconditionFailedCreatingReport>(this, "CannotCreateReport", arg =>
                {
                    Device.BeginInvokeOnMainThread(() => {
                        Toast(arg.PreconditionFailedMessage);
                    });

                    // When the failed precondition asks for manual creation, the current page is
                    // popped and the new-report page is pushed in a second main-thread post,
                    // awaited in that order.
                    if (arg.NavigateToManualCreation)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Navigation.PopAsync();
                            await Navigation.PushAsync<NewReportViewModel>();
                        });
                    }
                });

            MessagingCenter.Unsubscribe<PreconditionFailedEditingReport>(this, "CannotUpdateReport");

            MessagingCenter
                .Subscribe<PreconditionFailedEditingReport>(this, "CannotUpdateReport", arg => {
                    Device.BeginInvokeOnMainThread(() => {
                        Toast(arg.PreconditionFailedMessage);
                    });
                });

            MessagingCenter.Unsubscribe<string>(this, "ShowToastMessage");

            MessagingCenter.Subscribe<string>(
                this,
                "ShowToastMessage",
                message =>
                    Toast(message));

            //Susbscribe Notifications if it possible, not do it if migrated to FCM
            var user = ProfileManager.GetActiveProfile();
            // Legacy notification subscription is skipped for every profile once
            // "MigratedToFcmNotifications" is stored; otherwise it depends on a per-user flag
            // whose key joins IdMaster and "NotificationsEnabled", for example IdMaster "42" gives
            // "42NotificationsEnabled". A missing flag or a stored false means no subscription.
            if (user != null && !_secureManager.Contains("MigratedToFcmNotifications"))
            {
                if (_secureManager.Contains(user.IdMaster + "NotificationsEnabled"))
                {
                    var notificationsEnabled = _secureManager.Get<bool>(user.IdMaster + "NotificationsEnabled");
                    if (notificationsEnabled) ProfileManager.SubscribeNotifications();
                }
            }
        }

        private void NavigateToInitialPage()
        {
            Navigation.PushRootAsync();
        }

        private void LoadResources()
        {
            _resourceManager.LoadResourcesInMemory();
        }

        private void LoadData()
        {
            // Synchronization here runs only for a user already marked as synchronized with an
            // active profile; the first-synchronization screen sets that mark to false when it
            // starts and back to true when it finishes. The null argument and the empty message
            // callback discard any progress text.
            if (_userSynchronizedManager.IsUserSynchronized() && ProfileManager.GetActiveProfile() != null)
            {
                _synchronizer.SynchronizeAll(null, msg => { });
            }
        }

        private void LoadStyleProperties()
        {
            var user = ProfileManager.GetActiveProfile();

            if (user != null)
            {
                // Only rows whose IdProfile matches the active profile are applied. Each Key is
                // overwritten with the color parsed from its hex Value, so if two rows share a
                // key, the one enumerated last wins.
                var stylePropertiesResults = _stylePropertyRepository.Select(p => p.IdProfile == user.IdProfile);

                foreach (var styleProperty in stylePropertiesResults)
                {
                    Application.Current.Resources[styleProperty.Key] = Color.FromHex(styleProperty.Value);
                }
            }

            
        }

        private void LoadThemeLogo()
        {
            var user = ProfileManager.GetActiveProfile();

            // An empty or null logo leaves whatever "logo" resource was already present unchanged.
            if (user != null && !string.IsNullOrEmpty(user.Logo))
            {
                Application.Current.Resources["logo"] = user.Logo;
            }
        }
    }
}
