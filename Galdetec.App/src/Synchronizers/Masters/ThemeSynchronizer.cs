/*
 * Syncs theme colours. The fetch gets a theme from the profile service, maps its style properties
 * to entities and, as a side effect, stores a changed logo on the active profile. The write stores
 * the properties through the style-property repository and then puts each one into the
 * application's resource dictionary as a colour. The Map overrides route conversions through
 * ProfileMapper.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Mapper;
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
	public class ThemeSynchronizer : BaseEntitySynchronizer<StyleProperty>
	{
		private readonly IProfileService _profileService;
		private readonly IProfileManager _profileManager;
		private readonly IProfileRepository _profileRepository;
		private readonly IStylePropertyRepository _stylePropertyRepository;

		public ThemeSynchronizer(IProfileService profileService,
			IProfileManager profileManager,
			IProfileRepository profileRepository,
			IStylePropertyRepository stylePropertyRepository)
		{
			_profileService = profileService;
			_profileManager = profileManager;
			_profileRepository = profileRepository;
			_stylePropertyRepository = stylePropertyRepository;
		}

		public override void UpdateDatabaseEntities(List<StyleProperty> adds, List<StyleProperty> updates)
		{
			UpdateDatabaseEntitiesUsingRepository(_stylePropertyRepository, ref adds, ref updates);
			// Application resources are set on the main thread. BeginInvokeOnMainThread only
			// queues the work, so this method returns before the colours are applied, and each
			// Value is read as a hex colour string.
			Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
			{
				foreach (var property in adds.Union(updates))
				{
					Xamarin.Forms.Application.Current.Resources[property.Key] = Xamarin.Forms.Color.FromHex(property.Value);
				}
			});
		}

		public override async Task<IEnumerable<StyleProperty>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
		{
			var theme = await _profileService.GetTheme<DTO.Theme>(timestamp);
			// A null StyleProperties gives an empty sequence. Mapping is lazy and runs when the
			// caller enumerates.
			var entities = theme.StyleProperties?.Select(dto => ProfileMapper.StylePropertyDTOToEntity(dto))
				?? Enumerable.Empty<StyleProperty>();

			var logged = _profileManager.GetActiveProfile();
			// The logo is written straight through the profile repository during the fetch, not in
			// the write step. This happens only when the server sent a non-empty logo that differs
			// from the stored one.
			if (!string.IsNullOrEmpty(theme.Logo) && logged.Logo != theme.Logo)
			{
				// Update the stored logo.
				logged.Logo = theme.Logo;
				_profileRepository.Update(logged);
			}

			return entities;
		}

		protected override StyleProperty Map<TDto>(TDto dto)
		{
			return ProfileMapper.StylePropertyDTOToEntity(dto as DTO.StyleProperty);
		}

		protected override TDto Map<TDto>(StyleProperty entity)
		{
			return ProfileMapper.StylePropertyEntityToDTO(entity) as TDto;
		}
	}
}
