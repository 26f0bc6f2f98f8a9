/*
 * Fetches projects changed since a timestamp from the masters service, already typed as entities,
 * so no mapping step runs. It writes adds and updates through the project repository with no
 * further work. The attribute names OneWayReadOnlySyncStrategy and the master group.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galdetec.App.Synchronizers.Masters
{
	[SynchronizatonStrategyAttribute(nameof(OneWayReadOnlySyncStrategy), Group = "master")]
	public class ProjectSynchronizer : BaseEntitySynchronizer<Data.Entities.Project>
	{
		private readonly IMastersService _service;
		private readonly IProjectRepository _repository;

		public ProjectSynchronizer(IMastersService service, IProjectRepository repository)
		{
			_service = service;
			_repository = repository;
		}

		public override void UpdateDatabaseEntities(List<Data.Entities.Project> adds, List<Data.Entities.Project> updates)
		{
			UpdateDatabaseEntitiesUsingRepository(_repository, ref adds, ref updates);
		}

		public override async Task<IEnumerable<Data.Entities.Project>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
		{
			// The call takes only the timestamp, with no culture code, and isFirstSync is not
			// used.
			return await _service.GetProject<IEnumerable<Data.Entities.Project>>(timestamp);
		}
	}
}
