/*
 * Pulls the full list of custom VAT rates for the active profile's culture from the server, maps
 * them to local entities and stores them, then rebuilds the category and period rows of each
 * stored rate. Fetching and writing are separate overrides called by the synchronization base. The
 * write step passes the active profile's IdProfile to every delete and insert of child rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using DO = Galdetec.App.DTO;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Synchronizers
{
    /// <summary>
    /// Class to synchronize CustomVATRate
    /// </summary>
    [SynchronizatonStrategy("OneWayReadOnlySyncStrategy", Group = "master")]
    public class CustomVATSynchronizer : BaseEntitySynchronizer<CustomVATRate>
    {
        private readonly ICustomVATService _service;
        private readonly ICustomVATRateRepository _customVATRateRepository;
        private readonly ICustomVATRateCategoryRepository _customVATRateCategoryRepository;
        private readonly ICustomVATRatePeriodRepository _customVATRatePeriodRepository;
        private readonly IProfileManager _profileManager;

        public CustomVATSynchronizer(
            ICustomVATService service,
            ICustomVATRateRepository customVATRateRepository,
            IProfileManager profileManager,
            ICustomVATRateCategoryRepository customVATRateCategoryRepository,
            ICustomVATRatePeriodRepository customVATRatePeriodRepository)
        {
            _service = service;
            _customVATRateRepository = customVATRateRepository;
            _customVATRateCategoryRepository = customVATRateCategoryRepository;
            _customVATRatePeriodRepository = customVATRatePeriodRepository;
            _profileManager = profileManager;
        }

         /// <summary>
         /// The timestamp and isFirstSync arguments are not used. Every call requests the whole
         /// rate list for the current culture code, so the result is a full snapshot rather than a
         /// delta.
         /// </summary>
         public override async Task<IEnumerable<CustomVATRate>> GetChangedEntitiesFromServer(System.DateTime timestamp, bool isFirstSync)
         {
             return (await _service.GetCustomVATRates<DO.CustomVATRate>(_profileManager.GetCultureInfoCode())).Select(f => _mapper.Map<DO.CustomVATRate, CustomVATRate>(f));
         }

         public override void UpdateDatabaseEntities(List<CustomVATRate> adds, List<CustomVATRate> updates)
         {
             var profile = _profileManager.GetActiveProfile();

             // Runs before the child rows are rebuilt. Adds and updates are passed by ref, so the
             // loop below works on whatever lists this call leaves behind.
             UpdateDatabaseEntitiesUsingRepository<DO.CustomVATRate>(_customVATRateRepository, ref adds, ref updates);
           
            // Union merges the two lists and drops duplicates, so a rate present in both is
            // rebuilt once. Child rows for that rate and profile are deleted first and then
            // re-added, so a rate that is removed or inactive ends with no category or period
            // rows.
            foreach (var field in adds.Union(updates))
            {
                _customVATRateCategoryRepository.DeleteByCustomVATRate(field.Id, profile.IdProfile);
                _customVATRatePeriodRepository.DeleteByCustomVATRate(field.Id, profile.IdProfile);

                SaveCustomVATRateCategories(field, profile.IdProfile);
                SaveCustomVATRatePeriods(field, profile.IdProfile);
            }
        }
       
        private void SaveCustomVATRateCategories(CustomVATRate field, int profileId)
        {
            // Only active, not removed rates get rows. Because the caller has already deleted the
            // old rows, skipping here leaves the rate with none.
            if (!field.IsRemoved && field.Active)
            {
                foreach (var categoryId in field.CategoryIds)
                {
                    // Default is true only when the category also appears in DefaultCategoryIds.
                    // For example, CategoryIds {3, 7} with DefaultCategoryIds {7} gives row 3 with
                    // false and row 7 with true.
                    _customVATRateCategoryRepository.Add(new Galdetec.App.DTO.CustomVATRateCategory()
                    {
                        IdProfile = profileId,
                        CategoryId = categoryId,
                        CustomVATRateId = field.Id,
                        Default = field.DefaultCategoryIds.Contains(categoryId)
                    });
                }
            }
        }

        private void SaveCustomVATRatePeriods(CustomVATRate field, int profileId)
        {
            if (!field.IsRemoved && field.Active)
            {
                // One row per period, copying its percentage and start date under the given
                // profile.
                foreach (var period in field.Periods)
                {
                    _customVATRatePeriodRepository.Add(new Galdetec.App.DTO.CustomVATRatePeriod()
                    {
                        IdProfile = profileId,
                        CustomVATRateId = field.Id,
                        Percentage = period.Percentage,
                        StartDate = period.StartDate
                    });
                }
            }
        }
    }
}
