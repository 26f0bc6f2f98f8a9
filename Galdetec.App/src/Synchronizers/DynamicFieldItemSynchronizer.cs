/*
 * Downloads dynamic field items, in the profile's culture and changed since the timestamp, and
 * writes them to the local store through the repository helper; nothing is uploaded. A null or
 * empty server response becomes an empty list rather than null. The entities are stored as given,
 * with no profile id stamped on them.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;

using Galdetec.App.Data.Entities;

using Galdetec.App.Data.Repositories.Interfaces;

using Galdetec.Service.Http.Interfaces;

using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.Synchronizers
{
    [SynchronizatonStrategy(SyncStrategy.OneWayReadOnly, Group = SynchronizatonGroups.Master + "," + SynchronizatonGroups.Impersonation)]
    public class DynamicFieldItemSynchronizer : BaseEntitySynchronizer<DynamicFieldItem>
	{
        private readonly IDynamicFieldService _service;
        private readonly IDynamicFieldItemRepository _repository;
        private readonly IProfileManager _profileManager;

        public DynamicFieldItemSynchronizer(IDynamicFieldService service, IDynamicFieldItemRepository repository, IProfileManager profileManager)
        {
            _service = service;
            _repository = repository;
      
            _profileManager = profileManager;
        }

        public override void UpdateDatabaseEntities(List<DynamicFieldItem> adds, List<DynamicFieldItem> updates)
        {
            // The repository helper does the writing for both lists, with the DTO type as the type
            // argument. No per-item work happens here.
            UpdateDatabaseEntitiesUsingRepository<Galdetec.App.DTO.DynamicFieldItem>(_repository, ref adds, ref updates);
        }

        public override async Task<IEnumerable<DynamicFieldItem>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
        {
            // isFirstSync is ignored; only the timestamp and the profile's culture code shape the
            // request.
            IEnumerable<Galdetec.App.DTO.DynamicFieldItem> dtos = await _service.GetDynamicFieldItems<Galdetec.App.DTO.DynamicFieldItem>(timestamp, _profileManager.GetCultureInfoCode());

            // Null and empty responses both end in a new empty list, so callers always get a
            // sequence to enumerate.
            if (dtos != null && dtos.Any())
            {
                // Map DTO to entities
                return dtos.Select(f => _mapper.Map<Galdetec.App.DTO.DynamicFieldItem, DynamicFieldItem>(f));
            }
            else
                return new List<DynamicFieldItem>();
        }
	}
}
