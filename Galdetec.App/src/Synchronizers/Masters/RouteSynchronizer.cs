/*
 * Fetches routes changed since a timestamp from the masters service, already as entities, and
 * writes adds and updates through the route repository with no extra steps. The attribute names
 * OneWayReadOnlySyncStrategy and the master group.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galdetec.App.Synchronizers.Masters
{
	[SynchronizatonStrategyAttribute(nameof(OneWayReadOnlySyncStrategy), Group = "master")]
	public class RouteSynchronizer : BaseEntitySynchronizer<Data.Entities.Route>
	{
		private readonly IMastersService _service;
		private readonly IRouteRepository _repository;

		public RouteSynchronizer(IMastersService service, IRouteRepository repository)
		{
			_service = service;
			_repository = repository;
		}

		public override void UpdateDatabaseEntities(List<Data.Entities.Route> adds, List<Data.Entities.Route> updates)
		{
			UpdateDatabaseEntitiesUsingRepository(_repository, ref adds, ref updates);
		}

		public override async Task<IEnumerable<Data.Entities.Route>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
		{
			// isFirstSync is not used, so first and later syncs send the same timestamp request.
			return await _service.GetRoutes<IEnumerable<Data.Entities.Route>>(timestamp);
		}
	}
}
