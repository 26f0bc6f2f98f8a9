/*
 * Reads a maintenance flag from Firebase Remote Config, stores it in secure storage, and uses the
 * stored value when the fetch fails. It then moves the user onto or off a maintenance page.
 * FetchMaintenanceStatus always ends by calling ShowMaintenancePage with the flag it resolved, and
 * ShowMaintenancePage does its navigation on the main thread.
 */
using System;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Views;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels;
using Galdetec.Service.Http;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using Xamarin.Plugin.FirebaseRemoteConfig;

namespace Galdetec.App.Managers
{
    public class MaintenanceManager : IMaintenanceManager
    {
        private readonly IFirebaseRemoteConfig _remoteConfig;
        private readonly IViewNavigation _navigation;
        private readonly IProfileManager _profileManager;
        private readonly ISecureManager _secureManager;

        public MaintenanceManager(
            IViewNavigation navigation,
            IProfileManager profileManager,
           ISecureManager secureManager)
        {
            _navigation = navigation;
            _profileManager = profileManager;
            _remoteConfig = CrossFirebaseRemoteConfig.Current;
            _secureManager = secureManager;
        }

        /// <summary>
        /// This is async void, so callers cannot await it or see its completion. Failures inside
        /// the try block are caught and tracked instead. FetchAsync(0) requests values with a zero
        /// cache expiration, and ActivateFetched makes the fetched values visible to GetBool.
        /// </summary>
        public async void FetchMaintenanceStatus()
        {
            bool activateMaintenance = false;
            try
            {
                await _remoteConfig.FetchAsync(0);
                _remoteConfig.ActivateFetched();

                activateMaintenance = _remoteConfig.GetBool("Galdetec_Maintenance_PRO");
                _secureManager.Save("MaintenanceActive", activateMaintenance);
            }
            catch (System.Exception e)
            {
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Exception: MaintenanceManager.cs, FetchMaintenanceStatus()", new System.Collections.Generic.Dictionary<string, string> { { "exception_message", e.Message }, { "exception_stacktrace", e.StackTrace } });
                // Uses the last saved flag so the maintenance state still follows the most recent
                // successful fetch while offline.
                activateMaintenance = _secureManager.Get<bool>("MaintenanceActive");
            }

            ShowMaintenancePage(activateMaintenance);
        }

        /// <summary>
        /// The maintenance page is recognised by its title. When it is showing and maintenance is
        /// off, the navigation bar is restored and the app returns to the root page. When it is
        /// showing and maintenance is on, nothing changes. On any other page, the maintenance page
        /// is pushed only when maintenance is on and an active profile exists.
        /// </summary>
        public void ShowMaintenancePage(bool willActivateMaintenance)
        {
            Page currentPage = _navigation.GetCurrentPage();
            if (currentPage?.Title == "Maintenance Page")
            {
                if (!willActivateMaintenance)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        NavigationPage.SetHasNavigationBar(currentPage, true);
                        _navigation.PushRootAsync();
                    });
                }
                
            }
            else
            {
                Profile activeProfile = _profileManager.GetActiveProfile();
                if (willActivateMaintenance && activeProfile != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                   {
                       NavigationPage.SetHasNavigationBar(currentPage, false);
                       await _navigation.PushAsync<MaintenanceViewModel>();
                   });
                }
            }
        }
    }
}
