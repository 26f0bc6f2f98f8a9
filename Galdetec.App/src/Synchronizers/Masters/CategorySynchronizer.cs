/*
 * Pulls categories changed since a timestamp from the masters service, requested in the active
 * profile's culture code, and hands the received adds and updates to the base class's
 * repository-based write. The attribute tags the class with the one-way read-only strategy name
 * and with both the master and impersonation groups.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using DTO = Galdetec.App.DTO;

namespace Galdetec.App.Synchronizers.Masters
{
    [SynchronizatonStrategyAttribute("OneWayReadOnlySyncStrategy", Group = "master,impersonation")]
    public class CategorySynchronizer : BaseEntitySynchronizer<Category>
    {
        private readonly IMastersService _service;
        private readonly ICategoryRepository _repository;
        private readonly IProfileManager _profileManager;

        public CategorySynchronizer(IMastersService service, ICategoryRepository repository, IProfileManager profileManager)
        {
            _service = service;
            _repository = repository;
            _profileManager = profileManager;
        }

        public override void UpdateDatabaseEntities(List<Category> adds, List<Category> updates)
        {
            // Adds and updates are passed by reference, so the base helper can reassign either
            // list; DTO.Category is the type it works with.
            UpdateDatabaseEntitiesUsingRepository<DTO.Category>(_repository, ref adds, ref updates);
        }

        public override async Task<IEnumerable<Category>> GetChangedEntitiesFromServer(System.DateTime timestamp, bool isFirstSync)
        {
            return await _service.GetCategories<IEnumerable<Category>>(timestamp, _profileManager.GetCultureInfoCode());
        }
    }
}
