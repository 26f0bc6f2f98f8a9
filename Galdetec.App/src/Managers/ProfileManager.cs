/*
 * Keeps the locally stored user profile, the login and impersonation keys in secure storage, and
 * per-profile settings (user groups, delegation targets, advice elements, recover report options
 * and notification flags) in step with what the profile service returns. Login and
 * SetImpersonatedUser both save tokens first, then fetch the profile and add it to or update it in
 * the profile repository, keyed by IdMaster. Most readers go through GetActiveProfile, which looks
 * up the active user id held by the secure manager, and they fall back to false or null when no
 * profile is found. CleanLogedUser and CleanUserDelegated delete the keys that the login and
 * impersonation paths write.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using IdentityModel.Client;
using Microsoft.AppCenter.Analytics;

namespace Galdetec.App.Managers
{
    /// <summary>
    /// Coordinates profile, token and per-user settings; holds no state of its own beyond the
    /// injected services, so all persisted state lives in the repositories and the secure manager.
    /// </summary>
    public class ProfileManager : IProfileManager
    {
        private readonly IProfileService _profileService;
        private readonly IProfileRepository _profileRepository;
        private readonly IStyleRepository _styleRepository;
        /// <summary>
        /// Used in two ways: ReSynchronize after user group changes, and
        /// CreateNoSynchronizationContext around profile writes that are kept out of
        /// synchronization.
        /// </summary>
        private readonly ISynchronizer _synchronizer;
        private readonly INotificator _notificator;
        private readonly ILocalize _localize;
        private readonly IUserGroupRepository _userGroupRepository;
        private readonly IUsersToDelegateRepository _userToDelegateRepository;
        private readonly IIdentityServerService _identityServerService;
        private readonly ITokenManager _tokenManager;
        private readonly IRecoverReportOptionsRepository _recoverReportOptionsRepository;
        /// <summary>
        /// Key-value store shared by every method here; string keys such as "logedcaptiouser" are
        /// written by Login, read by GetLogedUserId and GetLogedProfile, and deleted by
        /// CleanLogedUser, so a key must be spelled the same in all of them.
        /// </summary>
        private readonly ISecureManager _secureManager;
        private readonly IAdviceElementsRepository _adviceElementsRepository;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IDelegationManager _delegationManager;

        /// <summary>
        /// Only stores the injected services; no call is made until a method runs.
        /// </summary>
        public ProfileManager(IUserGroupRepository userGroupRepository, ISynchronizer synchronizer,
            IProfileService profileService, IStyleRepository styleRepository, IProfileRepository profileRepository,
            INotificator notificator, ILocalize localize, IIdentityServerService identityServerService,
            ITokenManager tokenManager, IRecoverReportOptionsRepository recoverReportOptionsRepository,
            ISecureManager secureManager, IUsersToDelegateRepository userToDelegateRepository,
            IAdviceElementsRepository adviceElementsRepository,
            IDeviceInfoProvider deviceInfoProvider,
            IDelegationManager delegationManager)
        {
            _profileService = profileService;
            _profileRepository = profileRepository;
            _styleRepository = styleRepository;
            _synchronizer = synchronizer;
            _notificator = notificator;
            _localize = localize;
            _userGroupRepository = userGroupRepository;
            _userToDelegateRepository = userToDelegateRepository;
            _identityServerService = identityServerService;
            _recoverReportOptionsRepository = recoverReportOptionsRepository;
            _tokenManager = tokenManager;
            _secureManager = secureManager;
            _adviceElementsRepository = adviceElementsRepository;
            _deviceInfoProvider = deviceInfoProvider;
            _delegationManager = delegationManager;
        }

        /// <summary>
        /// Reconciles the stored groups of a profile with the requested set by group id. Example:
        /// stored {1,2}, requested {2,3} gives add 3 and delete 1, and then categories and payment
        /// types are resynchronized. When the sets already match nothing is written and no resync
        /// happens.
        /// </summary>
        public void SaveUserGroups(int profileId, IEnumerable<int> userGroups)
        {
            var actualUserGroups = _userGroupRepository.Select(x => x.ProfileId == profileId);
            var addedUserGroups = userGroups.Where(userGroup => !actualUserGroups.Any(x => x.GroupId == userGroup));
            var deletedUserGroup = actualUserGroups.Where(actualUserGroup =>
                !userGroups.Any(x => x.Equals(actualUserGroup.GroupId)));

            foreach (var groupId in addedUserGroups)
            {
                _userGroupRepository.Add(new UserGroup{ProfileId = profileId, GroupId = groupId});
            }

            foreach (var group in deletedUserGroup)
            {
                _userGroupRepository.DeleteBy(group.GroupId, group.ProfileId);
            }

            // Resync only follows a real change, because categories and payment types can depend
            // on group membership.
            if (addedUserGroups.Any() || deletedUserGroup.Any())
            {
                _synchronizer.ReSynchronize<Data.Entities.Category>();
                _synchronizer.ReSynchronize<Data.Entities.PaymentType>();
            }
        }

        /// <summary>
        /// Reconciles delegation targets of a profile, matching on the pair of UserId and
        /// DelegationType.
        /// </summary>
        public void SaveUsersToDelegate(int profileId, IEnumerable<Data.Entities.UserToDelegate> usersToDelegate)
        {
            // Materialized with ToList so the comparison works on a snapshot taken before the
            // deletes and adds below change the repository.
            var currentUsersToDelegate = _userToDelegateRepository.Select(x => x.ProfileId == profileId).ToList();
            var deletedUserToDelegate = currentUsersToDelegate.Where(actualUserToDelegate =>
                !usersToDelegate.Any(x =>
                    x.UserId == actualUserToDelegate.UserId && x.DelegationType == actualUserToDelegate.DelegationType)).ToList();
            // An input entry is also written again when its user has any deleted pair, because the
            // delete call takes only profile and user id. Example: stored {(5,A),(5,B)}, input
            // {(5,A)}: (5,B) is deleted by user 5, and (5,A) is added back.
            var addedUserToDelegate = usersToDelegate.Where(userToDelegate =>
                deletedUserToDelegate.Any(x => x.UserId == userToDelegate.UserId) ||
                !currentUsersToDelegate.Any(x => x.UserId == userToDelegate.UserId && x.DelegationType == userToDelegate.DelegationType)).ToList();

            // Deletes run before adds so that re-added pairs of the same user are written after
            // the removal.
            foreach (var userToDelegate in deletedUserToDelegate)
            {
                _userToDelegateRepository.Delete(userToDelegate.ProfileId, userToDelegate.UserId);
            }

            foreach (var userToDelegate in addedUserToDelegate)
            {
                _userToDelegateRepository.Add(new DTO.UserToDelegate{ProfileId = profileId, UserId = userToDelegate.UserId, DelegationType = userToDelegate.DelegationType});
            }
        }

        /// <summary>
        /// Returns only group ids; an empty sequence when the profile has no groups.
        /// </summary>
        public IEnumerable<int> GetUserGroups(int profileId)
        {
            return _userGroupRepository.Select(x => x.ProfileId == profileId).Select(y => y.GroupId);
        }

        /// <summary>
        /// Looks at the logged profile, not the active one, so the flag belongs to the user who
        /// signed in.
        /// </summary>
        public bool HasImpersonationActive()
        {
            var profile = GetLogedProfile();

            if (profile == null)
            {
                return false;
            }

            return profile.DelegationActive;
        }

        /// <summary>
        /// Removes only the impersonation keys; the logged user's token and id stay, so the session
        /// returns to the logged user.
        /// </summary>
        public void CleanUserDelegated()
        {
            _secureManager.Delete("impersonatedGaldetecToken");
            _secureManager.Delete("impersonatedGaldetecUser");
            _secureManager.Delete("impersonatedGaldetecUserToRefreshToken");
        }

        /// <summary>
        /// Returns true when the impersonated profile was new to the local repository, false when
        /// it was updated, and null when the token refresh gave no token or the service returned no
        /// profile.
        /// </summary>
        public async Task<bool?> SetImpersonatedUser(int impersonatedUserId)
        {
            bool? isFirstLogin = null;
            // The requested user id is stored before RefreshToken is awaited; once the profile is
            // loaded, this key is overwritten with profile.Id below.
            _secureManager.Save("impersonatedGaldetecUserToRefreshToken", impersonatedUserId);
            var actualizedToken = await _tokenManager.RefreshToken();

            if (actualizedToken != null)
            {
                _secureManager.Save("impersonatedGaldetecToken", actualizedToken);

                // DateTime.MinValue as the first argument, together with the app version and the
                // two-letter language code, is the same call Login makes.
                var profile =
                    await _profileService.GetProfile<Profile>(DateTime.MinValue, _deviceInfoProvider.AppVersion,
                        GetCultureInfoCode());

                if (profile != null)
                {
                    if (_profileRepository.FirstOrDefault(x => x.IdMaster == profile.IdMaster) != null)
                    {
                        isFirstLogin = false;
                        // Profile writes here run in a no-synchronization context, unlike the
                        // writes in Login.
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _profileRepository.Update(profile);
                        }
                    }
                    else
                    {
                        isFirstLogin = true;
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _profileRepository.Add(profile);
                        }
                    }

                    _secureManager.Save("impersonatedGaldetecUser", profile.IdMaster);
                    _secureManager.Save("impersonatedGaldetecUserToRefreshToken", profile.Id);
                    // Local UTC time and the server's reference are stored together so the pair
                    // describes the same moment.
                    _secureManager.Save("localUtcReference", DateTime.UtcNow);
                    _secureManager.Save("realUtcReference", profile.RealUtcReference);
                }
            }
            
            return isFirstLogin;
        }
        
        /// <summary>
        /// Null when no user is logged in, so callers can tell "no user" apart from any stored id.
        /// </summary>
        public int? GetLogedUserId()
        {
            return _secureManager.Contains("logedcaptiouser") ? (int?)_secureManager.Get<int>("logedcaptiouser") : null;
        }

        /// <summary>
        /// Changes the flag only when the active profile exists in the repository; otherwise the
        /// call does nothing.
        /// </summary>
        public void SetEULAAccepted(bool eulaAccepted)
        {
            var profile = GetActiveProfile();

            if (profile != null && _profileRepository.FirstOrDefault(x => x.IdMaster == profile.IdMaster) != null)
            {
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    profile.EULAAccepted = eulaAccepted;
                    _profileRepository.Update(profile);
                }
            }
        }

        public int GetActiveUserId()
        {
            return _secureManager.GetActiveUserId();
        }

        /// <summary>
        /// Returns the logged user id when the active user is the same user or has the same group
        /// set, else the active user id. Example: logged 10 with groups {1,2} and active 20 with
        /// {2,1} gives 10; if active 20 has only {1}, it gives 20. With no logged user,
        /// HaveTheSameGroups returns true, so the result is null.
        /// </summary>
        public int? GetMasterUserId()
        {
            var logedUserId = GetLogedUserId();
            var activeUserId = GetActiveUserId();

            return logedUserId == activeUserId || HaveTheSameGroups(logedUserId, activeUserId) ? logedUserId : activeUserId;
        }

        public CultureInfo GetCultureInfo()
        {
            return _localize.GetCurrentCultureInfo();
        }

        /// <summary>
        /// Two-letter ISO 639-1 code, e.g. "en" for en-US; this is the language sent to the profile
        /// service.
        /// </summary>
        public string GetCultureInfoCode()
        {
            return _localize.GetCurrentCultureInfo().TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Compares group sets by membership only, ignoring order and duplicates: {1,1,2} equals
        /// {2,1}. Returns true when either id is null or both ids are equal, and also when both
        /// users have no groups.
        /// </summary>
        public bool HaveTheSameGroups(int? logedUser, int? currentUser)
        {
            if (logedUser.HasValue && currentUser.HasValue && logedUser != currentUser)
            {
                var logedUserGroups = _userGroupRepository.Select(x => x.ProfileId == logedUser);
                var currentUserGroups = _userGroupRepository.Select(x => x.ProfileId == currentUser);

                return logedUserGroups.All(logedUserGroup => currentUserGroups.Any(x => x.GroupId == logedUserGroup.GroupId))
                    && currentUserGroups.All(currentUserGroup => logedUserGroups.Any(x => x.GroupId == currentUserGroup.GroupId));
            }

            return true;
        }

        /// <summary>
        /// Looks up the profile whose IdMaster equals the logged user id; null when nobody is
        /// logged in or the profile is not stored locally.
        /// </summary>
        public Profile GetLogedProfile()
        {
            if (_secureManager.Contains("logedcaptiouser"))
            {
                return _profileRepository.Select(x => x.IdMaster == GetLogedUserId()).FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// -1 from GetActiveUserId means no active user, and then the repository is not queried.
        /// </summary>
        public Profile GetActiveProfile()
        {
            Profile profile = null;

            var currentUser = _secureManager.GetActiveUserId();
            if (currentUser != -1)
            {
                profile = _profileRepository.FirstOrDefault(i => i.IdMaster == currentUser);
            }

            // When the profile is missing, an analytics event records whether an active user id
            // was present, to tell a missing id apart from a missing row.
            if (profile == null)
            {
                Analytics.TrackEvent("GetActiveProfile",
                    new Dictionary<string, string>
                    {
                        { "currentUserOK", (currentUser != -1).ToString() },
                    });
            }

            return profile;
        }

        /// <summary>
        /// Free users need credits; any non-zero count passes, negative values included. Paid user
        /// types always pass. False when there is no active profile.
        /// </summary>
        public bool ActiveProfileCanTakePicture()
        {
            var loggedProfile = GetActiveProfile();

            return loggedProfile != null && (loggedProfile.UserType != UserTypeEnum.Free || loggedProfile.AvailableCredits != 0);
        }

        /// <summary>
        /// Logs the user out locally: notifications are turned off first, then every login and
        /// impersonation token and user key is deleted.
        /// </summary>
        public void CleanLogedUser()
        {
            // Runs before any key is deleted, so the notification flag is written for the profile
            // that was active.
            UnSubscribeNotifications();

            _secureManager.Delete("logedcaptiotoken");
            _secureManager.Delete("impersonatedGaldetecToken");
            _secureManager.Delete("logedcaptiouser");
            _secureManager.Delete("impersonatedGaldetecUser");
            _secureManager.Delete("impersonatedGaldetecUserToRefreshToken");
            _secureManager.Delete("logedcaptiorefreshtoken");
            _secureManager.Delete("identityToken");

            // Clears the loaded text resources so nothing from the previous user stays visible.
            Resources.Resources.Dictionary = new Dictionary<string, string>();

            // Application resources are touched on the main thread because they drive the UI; the
            // logo is emptied and the main color reset, undoing SetCustomLogo.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                if (Xamarin.Forms.Application.Current.Resources.ContainsKey("logo"))
                {
                    Xamarin.Forms.Application.Current.Resources["logo"] = string.Empty;
                }

                Xamarin.Forms.Application.Current.Resources["PrincipalColor"] = Xamarin.Forms.Color.FromHex("#2699c1");
            });
        }

        /// <summary>
        /// The enabled flag is stored per user, e.g. IdMaster 42 gives the key
        /// "42NotificationsEnabled", before subscribing; nothing happens without an active profile.
        /// </summary>
        public void SubscribeNotifications()
        {
            var profile = GetActiveProfile();

            if (profile != null)
            {
                _secureManager.Save(string.Format($"{profile.IdMaster}NotificationsEnabled"), true);
                _secureManager.Save("MigratedToFcmNotifications", "MigratedToFcmNotifications");
                _notificator.Subscribe();
            }
        }

        /// <summary>
        /// The flag is set to false even if unsubscribing fails; the exception is swallowed so
        /// logout in CleanLogedUser carries on.
        /// </summary>
        public void UnSubscribeNotifications()
        {
            var profile = GetActiveProfile();

            if (profile != null)
            {
                _secureManager.Save(string.Format($"{profile.IdMaster}NotificationsEnabled"), false);

                try
                {
                    _notificator.Unsubscribe();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Copies the current per-user notification flag to a second key so it can be read back
        /// after impersonation ends.
        /// </summary>
        public void SaveNotificationsEnabledBeforeImpersonation()
        {
            var profile = GetActiveProfile();

            if (profile != null)
            {
                _secureManager.Save(string.Format($"{profile.IdMaster}NotificationsEnabledBeforeImpersonation"),
                    _secureManager.Get<string>($"{profile.IdMaster}NotificationsEnabled"));
            }
        }

        /// <summary>
        /// False when there is no active profile.
        /// </summary>
        public bool WereNotificationsEnabledBeforeImpersonation()
        {
            var profile = GetActiveProfile();

            if (profile != null)
            {
                return _secureManager.Get<bool>($"{profile.IdMaster}NotificationsEnabledBeforeImpersonation");
            }

            return false;
        }

        /// <summary>
        /// Overwrites both credit counts on the local profile only; the write is kept out of
        /// synchronization.
        /// </summary>
        public void UpdateUserCredits(int availableCredits, int totalCredits)
        {
            var profile = GetActiveProfile();

            if (profile != null)
            {
                profile.AvailableCredits = availableCredits;
                profile.TotalCredits = totalCredits;

                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _profileRepository.Update(profile);
                }
            }
        }

        /// <summary>
        /// Only sets the logo resource when the active profile has a non-empty logo; otherwise the
        /// current resource is left as it is.
        /// </summary>
        public void SetCustomLogo()
        {
            var profile = GetActiveProfile();
            if (profile != null && !string.IsNullOrEmpty(profile.Logo))
            {
                Xamarin.Forms.Application.Current.Resources["logo"] = profile.Logo;
            }
        }

        /// <summary>
        /// Returns a response with IsSuccessful false when the token is missing or has no access
        /// token, or when fetching the profile fails.
        /// </summary>
        public async Task<LoginResponse> Login(TokenResponse tokenResponse)
        {
            var response = new LoginResponse();
            Profile profile = null;

            if (tokenResponse != null && !string.IsNullOrEmpty(tokenResponse.AccessToken))
            {
                // Tokens and the expiration time decoded from the access token are stored before
                // the profile request is made.
                _secureManager.Save("logedcaptiotoken", tokenResponse.AccessToken);
                _secureManager.Save("logedcaptiorefreshtoken", tokenResponse.RefreshToken);
                _secureManager.Save("identityToken", tokenResponse.IdentityToken);
                _secureManager.Save("expirationTimeToken",
                    JwtDecodification.GetTokenExpirationTime(tokenResponse.AccessToken));
                try
                {
                    profile = await _profileService.GetProfile<Profile>(DateTime.MinValue, _deviceInfoProvider.AppVersion,
                        GetCultureInfoCode());
                }
                catch (Exception e)
                {
                    profile = null;
                    Analytics.TrackEvent("Login_GetProfile",
                        new Dictionary<string, string>
                        {
                            { "exception_message", e.Message },
                            { "exception_stacktrace", e.StackTrace },
                        });
                    // On failure the keys saved just above are deleted again, so no half-finished
                    // login is left in storage.
                    CleanLogedUser();
                }
                
                if (profile != null)
                {
                    response.IsSuccessful = true;

                    // IsFirstLogin is true only when no stored profile has this IdMaster.
                    if (_profileRepository.FirstOrDefault(x => x.IdMaster == profile.IdMaster) != null)
                    {
                        response.IsFirstLogin = false;
                        _profileRepository.Update(profile);
                    }
                    else
                    {
                        response.IsFirstLogin = true;
                        _profileRepository.Add(profile);
                    }
                    
                    // Replaces the advice elements of this user with those sent in the profile.
                    SaveAdviceElements(profile.IdMaster, profile.AdviceElements);

                    // The logged user key is written last, after the profile row and advice
                    // elements exist.
                    _secureManager.Save("logedcaptiouser", profile.IdMaster);
                    _secureManager.Save("localUtcReference", DateTime.UtcNow);
                    _secureManager.Save("realUtcReference", profile.RealUtcReference);
                }
            }

            return response;
        }

        /// <summary>
        /// Null when no options are stored for the profile id.
        /// </summary>
        public RecoverReportOptions GetRecoverReportOptions(int profileId)
        {
            return _recoverReportOptionsRepository.FirstOrDefault(i => i.IdProfile == profileId);
        }

        /// <summary>
        /// Deletes by the active user id, not by the profile id inside options, then adds options
        /// as given.
        /// </summary>
        public void SaveRecoverReportOptions(RecoverReportOptions options)
        {
            var activeUserId = GetActiveUserId();

            _recoverReportOptionsRepository.DeleteByProfileId(activeUserId);
            _recoverReportOptionsRepository.Add(options);
        }

        /// <summary>
        /// Compares the local Id of the two profiles; false when either profile is missing.
        /// </summary>
        public bool IsDelegation()
        {
            var isDelegation = false;

            var activeUser = GetActiveProfile();
            var logedUser = GetLogedProfile();

            if (activeUser != null && logedUser != null)
            {
                isDelegation = logedUser.Id != activeUser.Id;
            }

            return isDelegation;
        }

        /// <summary>
        /// Stores the flag under the same per-user key that SubscribeNotifications and
        /// GetNotificationStatus use.
        /// </summary>
        public void SetNotificationsStatus(bool notificationsEnabled)
        {
            var profile = GetActiveProfile();

            if (profile != null)
            {
                _secureManager.Save(string.Format($"{profile.IdMaster}NotificationsEnabled"), notificationsEnabled);
            }
        }

        /// <summary>
        /// False when there is no active profile or no flag has been stored yet.
        /// </summary>
        public bool GetNotificationStatus()
        {
            var profile = GetActiveProfile();

            if (profile != null)
            {
                return _secureManager.Contains($"{profile.IdMaster}NotificationsEnabled") ? _secureManager.Get<bool>($"{profile.IdMaster}NotificationsEnabled") : false;
            }

            return false;
        }

        /// <summary>
        /// Copies the feature fields into a new DTO; null when there is no active profile.
        /// </summary>
        public DTO.NewFeature GetNewFeature()
        {
            var profile = GetActiveProfile();

            if (profile == null)
            {
                return null;
            }

            return new DTO.NewFeature
            {
                Id = profile.NewFeature.Id,
                ImageUrl = profile.NewFeature.ImageUrl,
                TitleLiteral = profile.NewFeature.TitleLiteral,
                BodyLiteral = profile.NewFeature.BodyLiteral
            };
        }

        /// <summary>
        /// Existing elements of the profile are deleted first, so passing null clears them all.
        /// Each element is copied with ProfileId set to the given id.
        /// </summary>
        public void SaveAdviceElements(int profileId, IEnumerable<AdviceElement> adviceElements)
        {
            _adviceElementsRepository.DeleteByProfileId(profileId);

            if (adviceElements == null)
            {
                return;
            }
            
            foreach (AdviceElement adviceElement in adviceElements)
            {
                _adviceElementsRepository.Add(new AdviceElement
                {
                    ProfileId = profileId,
                    AdviceId = adviceElement.AdviceId,
                    OrderNumber = adviceElement.OrderNumber,
                    Title = adviceElement.Title,
                    Text = adviceElement.Text,
                    ImageUrl = adviceElement.ImageUrl,
                    ImageNameAndVersion = adviceElement.ImageNameAndVersion,
                    SecondsShowing = adviceElement.SecondsShowing,
                    DelegationOnly = adviceElement.DelegationOnly,
                    DelegationBackOnly = adviceElement.DelegationBackOnly
                });
            }
        }

        /// <summary>
        /// Returns null with no active profile. While a user is delegated, it returns the logged
        /// user's delegation-only elements; otherwise it returns the active profile's back-only
        /// elements when backToLoggedUser is set, or those that are neither delegation-only nor
        /// back-only.
        /// </summary>
        public IEnumerable<AdviceElement> GetAdviceElements(bool backToLoggedUser)
        {
            IEnumerable<AdviceElement> adviceElements = Enumerable.Empty<AdviceElement>();
            ImpersonatedUser delegatedUser = _delegationManager.GetDelegatedUser();
            Profile activeProfile = GetActiveProfile();
            int? loggedProfileMasterId = GetLogedUserId();
            
            if (activeProfile == null)
            {
                return null;
            }

            if (delegatedUser != null)
            {
                adviceElements = _adviceElementsRepository.Select(x => x.ProfileId == loggedProfileMasterId
                                                                       && x.DelegationOnly);

                // Only the first matching title is filled in: "Acting as [USERNAME]" becomes
                // "Acting as " followed by the delegated user's name.
                var nameVariableElement = adviceElements.FirstOrDefault(x => x.Title.Contains("[USERNAME]"));
                if (nameVariableElement != null)
                {
                    nameVariableElement.Title = nameVariableElement.Title.Replace("[USERNAME]", delegatedUser.Name);
                }
            }
            else
            {
                adviceElements = backToLoggedUser
                    ? _adviceElementsRepository.Select(x => x.ProfileId == activeProfile.IdMaster &&
                                                                                    x.DelegationBackOnly)
                    : _adviceElementsRepository.Select(x => x.ProfileId == activeProfile.IdMaster &&
                                                                                    !x.DelegationOnly &&
                                                                                    !x.DelegationBackOnly);
            }

            return adviceElements;
        }

        /// <summary>
        /// The current two-letter language code selects the language of the returned text.
        /// </summary>
        public async Task<string> GetCustomCompanyInternalInformation()
        {
            string languageCodeIso639_1;

            languageCodeIso639_1 = GetCultureInfoCode();

            return await _profileService.GetCustomCompanyInternalInformation<string>(languageCodeIso639_1);
        }

        /// <summary>
        /// False when there is no active profile.
        /// </summary>
        public bool HasReconciliationV3Enabled()
        {
            var profile = GetActiveProfile();

            if (profile == null)
            {
                return false;
            }

            return profile.ReconciliationV3Enabled;
        }
    }

    /// <summary>
    /// Result of Login: IsSuccessful is true once a profile was fetched, and IsFirstLogin tells
    /// whether it was new locally. Login does not set AuthSchema.
    /// </summary>
    public class LoginResponse
    {
        public bool IsSuccessful { get; set; }
        public AuthSchema AuthSchema { get; set; }
        public bool IsFirstLogin { get; set; }
    }
}
