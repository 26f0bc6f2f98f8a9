/*
 * Keeps the signed-in user's profile in step with the server. One fetch returns at most a single
 * mapped profile. As side effects, it stores time references, advice elements, recover-report
 * options and the new-feature flag, and refreshes the delegate list when delegation is active. The
 * write step saves each profile's user groups and delegates, then the profile rows, then applies
 * the custom logo. The Map overrides send conversions through ProfileMapper, which needs the
 * delegate repository for entity-to-DTO.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Mapper;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galdetec.App.Synchronizers.Masters
{
	[SynchronizatonStrategyAttribute(nameof(OneWayReadOnlySyncStrategy), Group = "master,impersonation")]
	public class ProfileSynchronizer : BaseEntitySynchronizer<Profile>
	{
		private readonly IProfileService _profileService;
		private readonly IProfileRepository _profileRepository;
		private readonly IProfileManager _profileManager;
		private readonly ISecureManager _secureManager;
		private readonly IUsersToDelegateRepository _userToDelegateRepository;
		private readonly IDeviceInfoProvider _deviceInfoProvider;

		public ProfileSynchronizer(
			IProfileService profileService,
			IProfileRepository profileRepository,
			IProfileManager profileManager,
			IUsersToDelegateRepository userToDelegateRepository,
			IDeviceInfoProvider deviceInfoProvider,
			ISecureManager secureManager)
		{
			_profileService = profileService;
			_profileRepository = profileRepository;
			_profileManager = profileManager;
			_secureManager = secureManager;
			_userToDelegateRepository = userToDelegateRepository;
			_deviceInfoProvider = deviceInfoProvider;
		}

		public override void UpdateDatabaseEntities(List<Profile> adds, List<Profile> updates)
		{
			// Note that these operations are Idempotent, i.e. you can call them several times on a row and the result won't be altered.
			foreach (var profile in adds)
			{
				// Adds and updates get identical handling, and all of it happens before the
				// repository write below.
				_profileManager.SaveUserGroups(profile.IdMaster, profile.UserGroup);
				_profileManager.SaveUsersToDelegate(profile.IdMaster, profile.UsersToDelegate);
				if (profile.CloseSession)
				{
					// This runs once for each flagged profile, before any profile row is written.
					_profileManager.CleanLogedUser();
				}
			}

			foreach (var profile in updates)
			{
				_profileManager.SaveUserGroups(profile.IdMaster, profile.UserGroup);
				_profileManager.SaveUsersToDelegate(profile.IdMaster, profile.UsersToDelegate);
				if (profile.CloseSession)
				{
					_profileManager.CleanLogedUser();
				}
			};

			UpdateDatabaseEntitiesUsingRepository(_profileRepository, ref adds, ref updates);

			// This runs after the write on every call, even when both lists are empty.
			_profileManager.SetCustomLogo();
		}

		public override async Task<IEnumerable<Profile>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
		{
			var changes = new List<Profile>();

			var response = await _profileService.GetProfile<DTO.Profile>(
				timestamp,
				_deviceInfoProvider.AppVersion,
				_profileManager.GetCultureInfoCode());

			// A null response yields an empty list, and none of the storage writes below happen.
			if (response == null)
			{
				return changes;
			}

			// The device's current UTC time is stored beside the RealUtcReference from this same
			// response. These writes happen during the fetch, so they stay even if a later await
			// throws.
			_secureManager.Save("localUtcReference", DateTime.UtcNow);
			_secureManager.Save("realUtcReference", response.RealUtcReference);
			_profileManager.SaveAdviceElements(response.IdMaster, response.AdviceElements);
			var mapped = ProfileMapper.ProfileDTOToEntity(response);

			// If the user is delegated
			if (_profileManager.IsDelegation())
			{
				await UpdateUserLoguedUsersToDelegate();
			}

			// Save the RecoverReportOptions
			var recoverReportOptions = await _profileService.GetRecoverReportOptions<DTO.RecoverReportOptions>();
			// A null reply leaves the previously saved options untouched.
			if (recoverReportOptions != null)
			{
				_profileManager.SaveRecoverReportOptions(recoverReportOptions);
			}

			// When the installed version differs from the stored one, the flag is recomputed and
			// the new version stored, so this runs once per version change. If either string fails
			// to parse, nothing is written.
			if (AppVersionUpdated(_deviceInfoProvider.AppVersion, _secureManager.Get<string>("CurrentAppVersion")))
			{
				_secureManager.Save("ShouldShowNewFeature", CurrentVersionHasNewFeatureMessages(response.NewFeature));
				_secureManager.Save("CurrentAppVersion", _deviceInfoProvider.AppVersion);
			}

			changes.Add(mapped);
			return changes;
		}

		/// <summary>
		/// Looks up the logged profile, fetches its delegates by Id, maps them with the inherited
		/// _mapper and saves them under the profile's IdMaster.
		/// </summary>
		private async Task UpdateUserLoguedUsersToDelegate()
		{
			var activeUser = _profileManager.GetLogedProfile();
			var response = await _profileService.GetUsersToDelegate<IEnumerable<DTO.UserToDelegate>>(activeUser.Id);
			var mapped = _mapper.Map<IEnumerable<DTO.UserToDelegate>, IEnumerable<Data.Entities.UserToDelegate>>(response);

			_profileManager.SaveUsersToDelegate(activeUser.IdMaster, mapped);
		}

		private bool AppVersionUpdated(string installed, string saved)
		{
			var hasParse = Version.TryParse(installed ?? "0.0.0.0", out var installedVersion);
			if (!hasParse)
			{
				return false;
			}

			hasParse = Version.TryParse(saved ?? "0.0.0.0", out var savedVersion);
			if (!hasParse)
			{
				return false;
			}

			// Version equality compares every component, so 2.1 and 2.1.0 differ because the
			// missing build number is -1.
			return installedVersion != savedVersion;
		}

		private bool CurrentVersionHasNewFeatureMessages(DTO.NewFeature newFeature)
		{
			var result = false;

			// True when any of body, title or image URL has non-whitespace text. A null newFeature
			// makes all three checks see null and gives false.
			if (!string.IsNullOrWhiteSpace(newFeature?.BodyLiteral) || !string.IsNullOrWhiteSpace(newFeature?.TitleLiteral) || !string.IsNullOrWhiteSpace(newFeature?.ImageUrl))
			{
				result = true;
			}

			return result;
		}

		protected override Profile Map<TDto>(TDto dto)
		{
			return ProfileMapper.ProfileDTOToEntity(dto as DTO.Profile);
		}

		protected override TDto Map<TDto>(Profile entity)
		{
			return ProfileMapper.ProfileEntityToDTO(entity, _userToDelegateRepository) as TDto;
		}
	}
}
