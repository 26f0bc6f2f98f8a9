/*
 * Fetches payment types changed since a timestamp from the masters service in the active profile's
 * culture code, and passes the adds and updates to the base class's repository helper typed to
 * DTO.PaymentType. Unlike the category synchronizer, it is tagged for the master group only.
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
    [SynchronizatonStrategyAttribute("OneWayReadOnlySyncStrategy", Group = "master")]
    public class PaymentTypeSynchronizer : BaseEntitySynchronizer<PaymentType>
    {
        private readonly IMastersService _service;
        private readonly IPaymentTypeRepository _repository;
        private readonly IProfileManager _profileManager;

        public PaymentTypeSynchronizer(IMastersService service, IPaymentTypeRepository repository, IProfileManager profileManager)
        {
            _service = service;
            _repository = repository;
            _profileManager = profileManager;
        }

        public override void UpdateDatabaseEntities(List<PaymentType> adds, List<PaymentType> updates)
        {
            UpdateDatabaseEntitiesUsingRepository<DTO.PaymentType>(_repository, ref adds, ref updates);
        }

        public override async Task<IEnumerable<PaymentType>> GetChangedEntitiesFromServer(System.DateTime timestamp, bool isFirstSync)
        {
            // The culture code is read on each call, so the code sent follows whichever profile is
            // active at sync time. No local UpdatedAt stamp is applied here.
            return await _service.GetPaymentTypes<IEnumerable<PaymentType>>(timestamp, _profileManager.GetCultureInfoCode());
        }
    }
}
