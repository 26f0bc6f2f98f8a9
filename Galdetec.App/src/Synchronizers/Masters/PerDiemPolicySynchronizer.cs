/*
 * Pulls per-diem policies changed since a timestamp from the masters service for the profile's
 * culture code and maps each DTO to an entity. On write, it stores them through the policy
 * repository and then asks the per-diem manager to update dependencies for the written rows. The
 * class attribute names OneWayReadOnlySyncStrategy and the master group.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galdetec.App.Synchronizers.Masters
{
	[SynchronizatonStrategyAttribute(nameof(OneWayReadOnlySyncStrategy), Group = "master")]
	public class PerDiemPolicySynchronizer : BaseEntitySynchronizer<Data.Entities.PerDiemPolicy>
	{
		private readonly IMastersService _service;
		private readonly IProfileManager _profileManager;
		private readonly IPerDiemManager _perDiemManager;
		private readonly IPerDiemPolicyRepository _perDiemPolicyRepository;

		public PerDiemPolicySynchronizer(IMastersService service,
			IProfileManager profileManager,
			IPerDiemManager perDiemManager,
			IPerDiemPolicyRepository perDiemPolicyRepository)
		{
			_service = service;
			_profileManager = profileManager;
			_perDiemManager = perDiemManager;
			_perDiemPolicyRepository = perDiemPolicyRepository;
		}

		public override async Task<IEnumerable<Data.Entities.PerDiemPolicy>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
		{
			var response = await _service.GePerDiemPolicy<DTO.PerDiemPolicy>(_profileManager.GetCultureInfoCode(), timestamp);
			// Select is lazy, so the inherited _mapper maps each DTO only when the caller
			// enumerates the result.
			return response.Select(f => _mapper.Map<DTO.PerDiemPolicy, Data.Entities.PerDiemPolicy>(f));
		}

		public override void UpdateDatabaseEntities(List<Data.Entities.PerDiemPolicy> adds, List<Data.Entities.PerDiemPolicy> updates)
		{
			UpdateDatabaseEntitiesUsingRepository(_perDiemPolicyRepository, ref adds, ref updates);
			// This runs after the repository write and reads adds and updates as that call left
			// them, since they are passed by ref. Union drops rows that appear in both lists.
			_perDiemManager.UpdatePerDiemPoliciesDependencies(adds.Union(updates), 0);
		}
	}
}
