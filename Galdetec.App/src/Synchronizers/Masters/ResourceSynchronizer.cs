/*
 * Fetches resources changed since a timestamp for the profile's culture code, typed directly as
 * entities. It writes them through the resource repository and then reloads the resource manager's
 * in-memory copy. The attribute names OneWayReadOnlySyncStrategy and the master group.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galdetec.App.Synchronizers.Masters
{
	[SynchronizatonStrategyAttribute(nameof(OneWayReadOnlySyncStrategy), Group = "master")]
	public class ResourceSynchronizer : BaseEntitySynchronizer<Data.Entities.Resource>
	{
		private readonly IMastersService _service;
		private readonly IResourceRepository _repository;
		private readonly IResourceManager _resourceManager;
		private readonly IProfileManager _profileManager;

		public ResourceSynchronizer(IMastersService service, IResourceRepository repository, IResourceManager resourceManager, IProfileManager profileManager)
		{
			_service = service;
			_repository = repository;
			_resourceManager = resourceManager;
			_profileManager = profileManager;
		}

		public override void UpdateDatabaseEntities(List<Data.Entities.Resource> adds, List<Data.Entities.Resource> updates)
		{
			UpdateDatabaseEntitiesUsingRepository(_repository, ref adds, ref updates);

			// Always load resources in memory after a sync
			_resourceManager.LoadResourcesInMemory(force: true);
		}

		public override async Task<IEnumerable<Data.Entities.Resource>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
		{
			// The culture code is read from the profile manager at each fetch and sent with the
			// timestamp.
			return await _service.GetResource<IEnumerable<Data.Entities.Resource>>(_profileManager.GetCultureInfoCode(), timestamp);
		}
	}
}
