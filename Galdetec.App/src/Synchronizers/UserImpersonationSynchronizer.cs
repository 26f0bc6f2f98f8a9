/*
 * Downloads the impersonation accounts that changed since a timestamp and stores them locally
 * through the base class's repository helper. When the profile manager reports delegation, no
 * server call is made and an empty sequence is returned. In that case the download step produces
 * no impersonated users to store.
 */
using System;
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
    public class UserImpersonationSynchronizer : BaseEntitySynchronizer<ImpersonatedUser>
    {
        private readonly IProfileService _service;
        private readonly IImpersonatedUserRepository _repository;
        private readonly IProfileManager _profileManager;

        public UserImpersonationSynchronizer(IProfileService service, IImpersonatedUserRepository repository, IProfileManager profileManager)
        {
            _service = service;
            _repository = repository;
            _profileManager = profileManager;
        }

        public override void UpdateDatabaseEntities(List<ImpersonatedUser> adds, List<ImpersonatedUser> updates)
        {
            // Adds and updates are handed as a pair to the base helper, which writes them through
            // the impersonated user repository.
            UpdateDatabaseEntitiesUsingRepository(_repository, ref adds, ref updates);
        }

        public override async Task<IEnumerable<ImpersonatedUser>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
        {
            // Starting from an empty sequence lets the delegation case return nothing without
            // calling the service.
            var changedEntities = Enumerable.Empty<Domain.ImpersonatedUser>();
            if (!_profileManager.IsDelegation())
            {
                // Only timestamp is sent; isFirstSync is not used.
                changedEntities = await _service.GetImpersonationAccounts<Domain.ImpersonatedUser>(timestamp);
            }

            // Mapping is lazy and happens when the caller enumerates the result.
            return changedEntities.Select(x => _mapper.Map<Domain.ImpersonatedUser, ImpersonatedUser>(x));
        }
    }
}
