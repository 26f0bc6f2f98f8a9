/*
 * Fetches report rules changed since a timestamp from the masters service as entities, with no
 * mapping step. It stores adds and updates through the report-rule repository and does nothing
 * else. The attribute names OneWayReadOnlySyncStrategy and the master group.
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
	public class ReportRuleSynchronizer : BaseEntitySynchronizer<Data.Entities.ReportRule>
	{
		private readonly IMastersService _service;
		private readonly IReportRuleRepository _repository;

		public ReportRuleSynchronizer(IMastersService service, IReportRuleRepository repository)
		{
			_service = service;
			_repository = repository;
		}

		public override async Task<IEnumerable<Data.Entities.ReportRule>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
		{
			// isFirstSync is ignored, so only the timestamp limits the request.
			return await _service.GetReportRule<IEnumerable<Data.Entities.ReportRule>>(timestamp);
		}

		public override void UpdateDatabaseEntities(List<Data.Entities.ReportRule> adds, List<Data.Entities.ReportRule> updates)
		{
			UpdateDatabaseEntitiesUsingRepository(_repository, ref adds, ref updates);
		}
	}
}
