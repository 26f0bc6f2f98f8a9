/*
 * Fetches workflows for the active user, sending the timestamp and the ids of that user's
 * non-removed workflows already on the device. It writes adds and updates through the workflow
 * repository. The attribute names OneWayReadOnlySyncStrategy and the master and impersonation
 * groups.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galdetec.App.Synchronizers.Masters
{
	[SynchronizatonStrategyAttribute(nameof(OneWayReadOnlySyncStrategy), Group = "master,impersonation")]
	public class WorkflowSynchronizer : BaseEntitySynchronizer<Data.Entities.Workflow>
	{
		private readonly IMastersService _service;
		private readonly IWorkflowRepository _repository;
		private readonly IProfileManager _profileManager;

		public WorkflowSynchronizer(IMastersService service, IWorkflowRepository repository, IProfileManager profileManager)
		{
			_service = service;
			_repository = repository;
			_profileManager = profileManager;
		}

		public override void UpdateDatabaseEntities(List<Data.Entities.Workflow> adds, List<Data.Entities.Workflow> updates)
		{
			UpdateDatabaseEntitiesUsingRepository(_repository, ref adds, ref updates);
		}

		public override async Task<IEnumerable<Data.Entities.Workflow>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
		{
			var currentUserId = _profileManager.GetActiveUserId();

			// Due to the parameter in the request, the currentUserId should be provided.
			if (currentUserId > 0)
			{
				// Only rows for currentUserId that are not marked removed are listed, and just
				// their Id values go into the request.
				var currentWorkflowsInDevice = _repository.Select(x => !x.IsRemoved && x.IdProfile == currentUserId)
					.Select(x => x.Id);

				var request = new CurrentWorkflows()
				{
					WorkflowIds = currentWorkflowsInDevice
				};

				return await _service.GetWorkflows<IEnumerable<Data.Entities.Workflow>>(timestamp, request);
			}

			// With no active user id above zero, the method returns null rather than an empty
			// sequence, and no request is sent.
			return null;
		}
	}
}
