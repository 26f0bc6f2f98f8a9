/*
 * Fetches currencies changed since a timestamp from the masters service, stamps each with that
 * timestamp as its UpdatedAt, and writes the received adds and updates through the base class's
 * repository helper. It is tagged with the one-way read-only strategy in the master group only.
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
    public class CurrencySynchronizer : BaseEntitySynchronizer<Currency>
    {
        private readonly IMastersService _service;
        private readonly ICurrencyRepository _repository;

        public CurrencySynchronizer(IMastersService service, ICurrencyRepository repository)
        {
            _service = service;
            _repository = repository;
        } 

        public override void UpdateDatabaseEntities(List<Currency> adds, List<Currency> updates)
        {
            UpdateDatabaseEntitiesUsingRepository<DTO.Currency>(_repository, ref adds, ref updates);
        }

        public override async Task<IEnumerable<Currency>> GetChangedEntitiesFromServer(System.DateTime timestamp, bool isFirstSync)
        {
            var currencyList = await _service.GetCurrencies<IEnumerable<Currency>>(timestamp);

            // Select is deferred, so UpdatedAt is written only when the caller enumerates the
            // result, and again on every enumeration, each time to the same timestamp.
            var entities = currencyList.Select(c =>
            {
                c.UpdatedAt = timestamp; 
                return c;

            });

            return entities;
        }
    }
}
