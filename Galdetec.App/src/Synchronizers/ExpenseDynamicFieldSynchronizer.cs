/*
 * Downloads expense dynamic field definitions and stores them under the active user's profile;
 * nothing is uploaded. GetChangedEntitiesFromServer fetches fields changed since the timestamp in
 * the profile's culture and maps each DTO to an entity. UpdateDatabaseEntities stamps each add and
 * update with the active user id. It then passes a mapped DTO plus that id to the dynamic field
 * manager, calling its add method for adds and its update method for updates.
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
	public class ExpenseDynamicFieldSynchronizer : BaseEntitySynchronizer<ExpenseDynamicField>
	{
        private readonly IDynamicFieldService _service;
        private readonly IDynamicFieldManager _dynamicFieldManager;
        private readonly IProfileManager _profileManager;

        public ExpenseDynamicFieldSynchronizer(IDynamicFieldService service, IDynamicFieldManager dynamicFieldManager, IProfileManager profileManager)
        {
            _service = service;
            _dynamicFieldManager = dynamicFieldManager;
            _profileManager = profileManager;
        }

        public override async Task<IEnumerable<ExpenseDynamicField>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
        {
            // isFirstSync is not used, so the request depends only on the timestamp and the
            // culture code.
            IEnumerable<Galdetec.App.DTO.ExpenseDynamicField> dtos = await _service.GetExpenseDynamicFields<Galdetec.App.DTO.ExpenseDynamicField>(timestamp, _profileManager.GetCultureInfoCode());

            // Map DTO to entities
            return dtos.Select(f => _mapper.Map<Galdetec.App.DTO.ExpenseDynamicField, ExpenseDynamicField>(f));
        }

        public override void UpdateDatabaseEntities(List<ExpenseDynamicField> adds, List<ExpenseDynamicField> updates)
        {
            // Fetched once, so every row written in this call belongs to the same profile.
            int idProfile = _profileManager.GetActiveUserId();

            foreach (ExpenseDynamicField add in adds)
            {
                // The id is set on the entity before mapping, and it is also passed to the manager
                // as a separate argument.
                add.IdProfile = idProfile;
                _dynamicFieldManager.AddExpenseDynamicField(_mapper.Map<ExpenseDynamicField, Galdetec.App.DTO.ExpenseDynamicField>(add), idProfile);
            }

            foreach (ExpenseDynamicField update in updates)
            {
                update.IdProfile = idProfile;
                _dynamicFieldManager.UpdateExpenseDynamicField(_mapper.Map<ExpenseDynamicField, Galdetec.App.DTO.ExpenseDynamicField>(update), idProfile);
            }
        }
	}
}
