/*
 * Lists the users the logged-in profile may act for, and reads delegation state kept in secure
 * storage. Impersonated users are matched by name, capped at 50 and de-duplicated. A user is kept
 * only when the delegation repository links them to the profile. Secure-storage keys hold the
 * delegated user id and a flag for the sync-finished message.
 */
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Galdetec.App.Managers
{
    public class DelegationManager : IDelegationManager
    {
        private readonly IImpersonatedUserRepository _impersonatedUserRepository;
        private readonly IUsersToDelegateRepository _usersToDelegateRepository;
        private readonly ISecureManager _secureManager;

        public DelegationManager(IImpersonatedUserRepository impersonatedUserRepository, IUsersToDelegateRepository usersToDelegateRepository, ISecureManager secureManager)
        {
            _impersonatedUserRepository = impersonatedUserRepository;
            _usersToDelegateRepository = usersToDelegateRepository;
            _secureManager = secureManager;
        }

        public Collection<ImpersonatedUser> GetUsersToDelegate(int loggedProfileId, string filter = null)
        {
            // The cap of 50 is applied to the name-sorted matches before duplicate
            // ImpersonatedUserIds and unlinked users are dropped, so fewer than 50 can come back
            // even when more exist. For each id, the first entry by name is kept.
            var usersToDelegate = new Collection<ImpersonatedUser>(GetImpersonatedUsers(loggedProfileId, filter).OrderBy(i => i.Name).Take(50)
                .GroupBy(x => x.ImpersonatedUserId)
                .Select(g => g.First())
                .Where(y => _usersToDelegateRepository.Select(i => i.ProfileId == loggedProfileId)
                    .Select(x => x.UserId)
                    .Contains(y.ImpersonatedGaldetecUserId))
                .ToList()
            );

            return usersToDelegate;
        }

        public bool FilteredResultHasMoreUsersToDelegate(int loggedProfileId, string filter)
        {
            // Counts matches before the cap, the same way as the Take(50) in GetUsersToDelegate.
            return GetImpersonatedUsers(loggedProfileId, filter).Count() > 50;
        }

        private IEnumerable<ImpersonatedUser> GetImpersonatedUsers(int loggedProfileId, string filter)
        {
            // Names are upper-cased before the Contains test, so a filter matches only if it is
            // itself upper case. A null filter matches every user of the profile.
            return _impersonatedUserRepository
                .Select(i => i.IdProfile == loggedProfileId && (filter == null || i.Name.ToUpper().Contains(filter)));
        }

        public bool HasUsersToDelegate(int loggedProfileId)
        {
            var users = GetUsersToDelegate(loggedProfileId);
            return users.Any();
        }

        public ImpersonatedUser GetDelegatedUser()
        {
            ImpersonatedUser user = null;
            
            // A stored id is looked up by ImpersonatedUserId; when the key is absent or nothing
            // matches, the result is null.
            if (_secureManager.Contains("impersonatedGaldetecUserToRefreshToken"))
            {
                var delegatedUserId = _secureManager.Get<int>("impersonatedGaldetecUserToRefreshToken");
                user = _impersonatedUserRepository.FirstOrDefault(x => x.ImpersonatedUserId == delegatedUserId);
            }
            return user;
        }

        public DelegationTypeEnum GetDelegationType(int loggedProfileId, int delegatedProfileId)
        {
            return _usersToDelegateRepository.FirstOrDefault(x => x.ProfileId == loggedProfileId && x.UserId == delegatedProfileId).DelegationType;
        }

        public void SetShowDelegationFinishedSyncMessage(bool show)
        {
            _secureManager.Save<bool>("showDelegationSyncFinishedMessage", show);
        }

        public bool ShouldShowDelegationFinishedSyncMessage()
        {
            // An absent key reads as false.
            var value = _secureManager.Contains("showDelegationSyncFinishedMessage")
                && _secureManager.Get<bool>("showDelegationSyncFinishedMessage");
            return value;
        }
    }
}
