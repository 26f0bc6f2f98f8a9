/*
 * Synchronizes advances in both directions. On download, UpdateDatabaseEntities first turns adds
 * whose Seed already exists locally into updates. It then writes both lists through the repository
 * helper and saves each advance's dynamic field values and foreign exchanges through the manager.
 * On upload, UpdateServerEntities loads those child collections onto the entities. It then PUTs
 * the updates and POSTs the adds, recording success per entity in a ServerResults. Each successful
 * post has its server id written back to the local advance, its dynamic field values and its
 * foreign exchanges.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;

using Galdetec.App.DTO;
using Galdetec.App.Data.Entities;

using Galdetec.App.Data.Repositories.Interfaces;

using Galdetec.App.Managers.Interfaces;

using Galdetec.App.Data;

using Galdetec.Service.Http.Interfaces;

using ExpDto = Galdetec.App.DTO.Advance;
using Advance = Galdetec.App.Data.Entities.Advance;

namespace Galdetec.App.Synchronizers
{
    [SynchronizatonStrategy(SyncStrategy.TwoWay, Group = SynchronizatonGroups.Advance + "," + SynchronizatonGroups.Impersonation)]
    public class AdvanceSynchronizer : BaseEntitySynchronizer<Advance>
    {
        private readonly IAdvanceService _advanceService;
        private readonly IAdvanceRepository _advanceRepository;
        private readonly IAdvanceManager _advanceManager;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly IAdvanceForeignExchangeRepository _advanceForeignExchangeRepository;

        public AdvanceSynchronizer(IAdvanceService advanceService,
                                   IAdvanceRepository advanceRepository,
                                   IAdvanceManager advanceManager,
                                   IDynamicFieldValueRepository dynamicFieldValueRepository,
                                   IAdvanceForeignExchangeRepository advanceForeignExchangeRepository)
        {
            _advanceService = advanceService;
            _advanceRepository = advanceRepository;
            _advanceManager = advanceManager;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _advanceForeignExchangeRepository = advanceForeignExchangeRepository;
        }

        public override async Task<IEnumerable<Advance>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
        {
            var entities = await _advanceService.GetAdvances<IEnumerable<Advance>>(timestamp, isFirstSync);
            return entities;
        }

        public override void UpdateDatabaseEntities(List<Advance> adds, List<Advance> updates)
        {
            // Must run before the repository write, so an advance already stored locally under the
            // same seed is updated instead of being inserted a second time.
            FilterUploadingAdvances(adds, updates);

            // The lists go by ref, so the loops below work on whatever lists the helper leaves in
            // adds and updates.
            UpdateDatabaseEntitiesUsingRepository<ExpDto>(_advanceRepository, ref adds, ref updates);

            // Child rows are saved only after the parent advances have been written, and for adds
            // and updates alike.
            foreach (var item in adds)
            {
                var advance = _mapper.Map<Advance, ExpDto>(item);
                _advanceManager.SaveDynamicFieldValues(advance);
                _advanceManager.SaveAdvanceForeignExchanges(advance);
            }

            foreach (var item in updates)
            {
                var advance = _mapper.Map<Advance, ExpDto>(item);
                _advanceManager.SaveDynamicFieldValues(advance);
                _advanceManager.SaveAdvanceForeignExchanges(advance);
            }
        }

        /// <summary>
        /// handles disconnection scenarios from the service
        /// remove the to be added advance if any advance in same step with the same seed was uploaded from server
        /// </summary>
        /// <param name="adds">To be added advances</param>
        /// <param name="updates">To be updated advances</param>
        private void FilterUploadingAdvances(List<Advance> adds, List<Advance> updates)
        {
            // Only seeded adds can match an existing advance. The loop removes items from adds, so
            // it walks this separate copy. Enumerating adds directly while removing would throw
            // InvalidOperationException.
            var filteredAdds = adds.Where(e => !string.IsNullOrEmpty(e.Seed)).ToList();   // use temporary list because the algorithm modifies its subject during execution

            foreach (var addable in filteredAdds)
            {
                if (!string.IsNullOrEmpty(addable.Seed))
                {
                    var triedAdded = _advanceManager.GetAdvanceBySeed(addable.Seed);

                    if (triedAdded != null)
                    {
                        // Taking the local IdRepository makes the later update target the existing
                        // row. For example, a downloaded add with seed "A1" that matches a local
                        // advance with IdRepository 7 moves to updates carrying IdRepository 7.
                        addable.IdRepository = triedAdded.IdRepository;
                        adds.Remove(addable);
                        updates.Add(addable);
                    }
                }
            }
        }

        public override async Task<ServerResults<Advance>> UpdateServerEntities(IEnumerable<Advance> adds, IEnumerable<Advance> updates, IEnumerable<Advance> deletes)
        {
            // Child collections are loaded onto the entities first, so the DTOs mapped for PUT and
            // POST include the dynamic field values and foreign exchanges.
            _advanceManager.LoadDynamicFieldValues(adds);
            _advanceManager.LoadDynamicFieldValues(updates);

            _advanceManager.LoadAdvanceForeignExchanges(adds);
            _advanceManager.LoadAdvanceForeignExchanges(updates);

            var results = new ServerResults<Advance>();

            // Updates are sent before adds, one request at a time, each awaited before the next.
            foreach (var ed in updates)
            {
                var edtoEntity = ed;
                var result = await _advanceService.PutAdvance<PostAdvanceResponse>(_mapper.Map<Advance, ExpDto>(edtoEntity));
                // A response counts as successful only if it is non-null, reports Succeeded and
                // carries Data.
                var succeeded = result != null && result.Succeeded && result.Data != null;

                // Only status 0 is raised to 1 on success; an advance already at another status
                // keeps it.
                if (succeeded && edtoEntity.StatusId == 0)
                {
                    edtoEntity.StatusId = 1; //uploaded
                }
                results.AddEntity(edtoEntity, succeeded);
            }

            foreach (var ed in adds)
            {
                var edtoEntity = ed;
                var result = await _advanceService.PostAdvance<PostAdvanceResponse>(_mapper.Map<Advance, ExpDto>(edtoEntity));

                // Adds need one more thing than updates: the server must return a positive
                // ExternalId to use as the advance id.
                var succeeded = result != null && result.Succeeded && result.Data != null && result.Data.ExternalId > 0;
                if (succeeded)
                {
                    var apiAdvanceId = result.Data.ExternalId;

                    // updating the local advance id because it goes uploading process with -1
                    edtoEntity.AdvanceId = apiAdvanceId;
                    edtoEntity.StatusId = 1; //uploaded

                    //updating the repository id of the dynamic field values
                    var dto = _mapper.Map<Advance, ExpDto>(edtoEntity);
                    // The server id is copied as text onto every dynamic field value. For example,
                    // ExternalId 345 gives AdvanceId 345 and each value an ExternalId of "345".
                    dto.DynamicFieldValues.ForEach(v => v.ExternalId = apiAdvanceId.ToString());

                    // The new id and status are written to the local store here, along with the
                    // retagged dynamic field values and foreign exchanges.
                    _advanceRepository.Update(dto);
                    _dynamicFieldValueRepository.Update(dto.DynamicFieldValues);

                    _advanceManager.SaveAdvanceForeignExchanges(dto);
                }

                // Failed posts are still recorded, marked unsuccessful, with their local id and
                // status left unchanged.
                results.AddEntity(edtoEntity, succeeded);
            }

            return results;
        }
    }
}
