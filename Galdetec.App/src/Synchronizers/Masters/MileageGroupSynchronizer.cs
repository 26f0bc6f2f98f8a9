/*
 * Fetches mileage groups changed since a timestamp from the masters service, sets each one's
 * UpdatedAt to that timestamp, and passes the received adds and updates to the base class's
 * repository helper typed to DTO.MileageGroup. The class carries the one-way read-only strategy
 * tag in the master group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.Service.Http.Interfaces;
using DTO = Galdetec.App.DTO;

namespace Galdetec.App.Synchronizers.Masters
{
    [SynchronizatonStrategyAttribute("OneWayReadOnlySyncStrategy", Group = "master")]
    public class MileageGroupSynchronizer : BaseEntitySynchronizer<MileageGroup>
    {
        private readonly IMastersService _service;
        private readonly IMileageGroupRepository _repository;
        
        public MileageGroupSynchronizer(IMastersService service, IMileageGroupRepository repository)
        {
            _service = service;
            _repository = repository;
        }

        public override void UpdateDatabaseEntities(List<MileageGroup> adds, List<MileageGroup> updates)
        {
            UpdateDatabaseEntitiesUsingRepository<DTO.MileageGroup>(_repository, ref adds, ref updates);
        }

        public override async Task<IEnumerable<MileageGroup>> GetChangedEntitiesFromServer(System.DateTime timestamp, bool isFirstSync)
        {
            var mileageGroups = await _service.GetMileageGroups<IEnumerable<MileageGroup>>(timestamp);

            // The same timestamp used to query the server becomes the local UpdatedAt. Because
            // Select is deferred, the assignment happens only as the result is enumerated.
            var entities = mileageGroups.Select(c =>
            {
                c.UpdatedAt = timestamp; 
                return c;
            });

            return entities;
        }
    }
}
