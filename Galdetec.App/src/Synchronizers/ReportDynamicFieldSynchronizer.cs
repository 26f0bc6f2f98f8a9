/*
 * Fetches the report dynamic field definitions that changed since a timestamp, asking in the
 * active profile's culture code, and maps each into a data entity. The sync base class later
 * passes the new and changed entities to UpdateDatabaseEntities. That method stamps each one with
 * the active user id, maps it back to domain form and saves it through the dynamic field manager,
 * not through a repository.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using Domain = Galdetec.App.DTO;

namespace Galdetec.App.Synchronizers
{
    [SynchronizatonStrategyAttribute("OneWayReadOnlySyncStrategy", Group = "master")]
    public class ReportDynamicFieldSynchronizer : BaseEntitySynchronizer<Data.Entities.ReportDynamicField>
    {
        private readonly IDynamicFieldService _service;
        private readonly IProfileManager _profileManager;
        private readonly IDynamicFieldManager _dynamicFieldManager;

        public ReportDynamicFieldSynchronizer(IDynamicFieldService service,
                                              IProfileManager profileManager,
                                              IDynamicFieldManager dynamicFieldManager)
        {
            _service = service;
            _profileManager = profileManager;
            _dynamicFieldManager = dynamicFieldManager;
        }

        public override async Task<IEnumerable<ReportDynamicField>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
        {
            // isFirstSync is ignored here, so a first sync and a later sync both ask only for the
            // changes since timestamp.
            var changedEntities = await _service.GetReportDynamicFields<Domain.ReportDynamicField>(timestamp, _profileManager.GetCultureInfoCode());

            // Select is lazy, so each entity is mapped only when the caller enumerates the result.
            return changedEntities.Select(f => _mapper.Map<Domain.ReportDynamicField, Data.Entities.ReportDynamicField>(f));
        }

        public override void UpdateDatabaseEntities(List<ReportDynamicField> adds, List<ReportDynamicField> updates)
        {
            // The user id is read once and applied to every add and every update in this batch.
            var userId = _profileManager.GetActiveUserId();
            foreach (var entity in adds)
            {
                // IdProfile is set before mapping so that the domain object handed to the manager
                // carries the active user.
                entity.IdProfile = userId;
                _dynamicFieldManager.AddReportDynamicField(_mapper.Map<Data.Entities.ReportDynamicField, Domain.ReportDynamicField>(entity), userId);
            }

            foreach (var entity in updates)
            {
                entity.IdProfile = userId;
                _dynamicFieldManager.UpdateReportDynamicField(_mapper.Map<Data.Entities.ReportDynamicField, Domain.ReportDynamicField>(entity), userId);
            }
        }
    }
}
