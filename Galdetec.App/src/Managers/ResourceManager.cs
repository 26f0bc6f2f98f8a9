/*
 * Keeps the shared in-memory resource dictionary filled with the active profile's stored
 * resources. It triggers a resynchronization when no resources are stored or when the device
 * language changes. LoadResourcesInMemory reads the profile's rows from the repository and copies
 * them into Resources.Resources.Dictionary under a lock. ChangeDeviceLanguage compares the current
 * culture code with the one kept in secure storage. Both methods go through
 * ResynchronizeResources, whose callback returns the app to its root page unless the maintenance
 * page is showing. Both do nothing when there is no active profile.
 */
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Views;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Resources;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.Managers
{
    public class ResourceManager : IResourceManager
    {
        private readonly IViewNavigation _navigation;
        private readonly ISynchronizer _synchronizer;
        private readonly IResourceRepository _resourceRepository;
        private readonly IProfileManager _profileManager;
        private readonly ISecureManager _secureManager;

        public ResourceManager(IViewNavigation navigation,
                               ISynchronizer synchronizer,
                               IResourceRepository resourceRepository,
                               IProfileManager profileManager,
                               ISecureManager secureManager)
        {
            _navigation = navigation;
            _synchronizer = synchronizer;
            _resourceRepository = resourceRepository;
            _profileManager = profileManager;
            _secureManager = secureManager;
        }

        public void LoadResourcesInMemory(bool force = false)
        {
            var user = _profileManager.GetActiveProfile();
            if (user is null)
            {
                return;
            }

            // Without force, any existing entry in the dictionary counts as already loaded, and
            // the repository is not read.
            if (!force)
            {
                var resourceLoaded = Resources.Resources.Dictionary.Any();
                if (resourceLoaded)
                {
                    return;
                }
            }

            var resources = GetResources();

            if (resources.Any())
            {
                // Entries are written by key under a lock on the dictionary itself. A reload
                // therefore overwrites matching keys and keeps keys that are absent from the new
                // set.
                lock (Resources.Resources.Dictionary)
                {
                    foreach (var resource in resources)
                    {
                        Resources.Resources.Dictionary[resource.Key] = resource.Value;
                    }
                }
            }
            else
            {
                // When no rows are stored for the profile, the synchronizer is asked to fetch
                // resources again instead of leaving the dictionary empty.
                ResynchronizeResources();
            }
        }

        public void ChangeDeviceLanguage()
        {
            var user = _profileManager.GetActiveProfile();
            if (user is null)
            {
                return;
            }

            var currentDeviceLanguage = _profileManager.GetCultureInfoCode();
            // On first run the current code is stored, so the comparison below finds no change and
            // no resynchronization happens.
            if (!_secureManager.Contains("deviceLanguage"))
            {
                _secureManager.Save("deviceLanguage", currentDeviceLanguage);
            }

            var oldDeviceLanguage = _secureManager.Get<string>("deviceLanguage");

            var hasLanguageChanged = currentDeviceLanguage != oldDeviceLanguage;
            if (hasLanguageChanged)
            {
                _secureManager.Save("deviceLanguage", currentDeviceLanguage);
                ResynchronizeResources();
            }
        }

        private void ResynchronizeResources()
        {
            _synchronizer.ReSynchronize<Data.Entities.Resource>(msg =>
            {
                // This runs as the resynchronization callback. Navigation to the root is skipped
                // while the current page has the maintenance page title. Otherwise it is
                // marshalled to the main thread, where Xamarin.Forms navigation must run.
                if (_navigation.GetCurrentPage()?.Title != "Maintenance Page")
                {
                    Device.BeginInvokeOnMainThread(() => _navigation.PushRootAsync());
                }
            });
        }


        /// <summary>
        /// Re-reads the active profile and returns an empty list when there is none, so the caller
        /// treats a missing profile like having no stored resources.
        /// </summary>
        private IEnumerable<Resource> GetResources()
        {
            var user = _profileManager.GetActiveProfile();
            if (user is null)
            {
                return new List<Resource>();
            }

            var resources = _resourceRepository.Select(x => x.IdProfile == user.IdProfile);

            return resources;
        }
    }
}
