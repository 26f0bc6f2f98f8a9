/*
 * Downloads advance dynamic field definitions from the server and stores them locally under the
 * active user's profile; nothing is uploaded. GetChangedEntitiesFromServer asks the service for
 * fields changed since the timestamp, in the profile's culture, and maps each DTO to an entity.
 * UpdateDatabaseEntities stamps every add and update with the active user id. It then maps each
 * one back to a DTO and hands it to the dynamic field manager, using add or update calls as sorted
 * by the caller.
 */
using AutoMapper;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;

using Galdetec.App.Data.Entities;

using Galdetec.Service.Http.Interfaces;

using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.Synchronizers
{

    [SynchronizatonStrategy(SyncStrategy.OneWayReadOnly, Group = SynchronizatonGroups.Master)]
    class AdvanceDynamicFieldSynchronizer : BaseEntitySynchronizer<AdvanceDynamicField>
    {
        private readonly IDynamicFieldService _dynamicFieldService;
        private readonly IProfileManager _profileManager;
        private readonly IDynamicFieldManager _dynamicFieldManager;

        public AdvanceDynamicFieldSynchronizer(IDynamicFieldService dynamicFieldService,
                                               IProfileManager profileManager,
                                               IDynamicFieldManager dynamicFieldManager)
        {
            _dynamicFieldService = dynamicFieldService;
            _profileManager = profileManager;
            _dynamicFieldManager = dynamicFieldManager;
        }


        public override async Task<IEnumerable<AdvanceDynamicField>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
        {
            // isFirstSync is not used here, so the first sync and later syncs send the same
            // request, differing only in timestamp.
            IEnumerable<Galdetec.App.DTO.AdvanceDynamicField> dtos = await _dynamicFieldService.GetAdvanceDynamicFields<Galdetec.App.DTO.AdvanceDynamicField>(timestamp,_profileManager.GetCultureInfoCode());

            // Map DTO to entities
            return dtos.Select(i => _mapper.Map<Galdetec.App.DTO.AdvanceDynamicField, AdvanceDynamicField>(i));
        }

        public override void UpdateDatabaseEntities(List<AdvanceDynamicField> adds, List<AdvanceDynamicField> updates)
        {
            // Read once before both loops, so every add and update in this batch gets the same
            // profile id.
            int idProfile = _profileManager.GetActiveUserId();

            foreach (AdvanceDynamicField add in adds)
            {
                // The entity is stamped before it is mapped to a DTO, and the same id is also
                // passed to the manager alongside it.
                add.IdProfile = idProfile;
                _dynamicFieldManager.AddAdvanceDynamicField(_mapper.Map<AdvanceDynamicField, Galdetec.App.DTO.AdvanceDynamicField>(add), idProfile);
            }

            foreach (AdvanceDynamicField update in updates)
            {
                update.IdProfile = idProfile;  
                _dynamicFieldManager.UpdateAdvanceDynamicField(_mapper.Map<AdvanceDynamicField, Galdetec.App.DTO.AdvanceDynamicField>(update), idProfile);
            }
        }
    }
}
