/*
 * Stores a synchronized flag per profile in secure storage. The key is the active profile id
 * followed by "Synchronized", so profile 42 uses 42Synchronized. Both methods read the id at call
 * time, so switching profiles switches which flag is read or written.
 */
using Galdetec.App.Core.Managers;
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.Managers
{
    public class UserSynchronizedManager : IUserSynchronizedManager
    {
        private readonly IProfileManager _profileManager;
        private readonly ISecureManager _secureManager;

        public UserSynchronizedManager(IProfileManager profileManager, ISecureManager secureManager)
        {
            _profileManager = profileManager;
            _secureManager = secureManager;
        }

        public void SetCurrentUserSynchronized(bool synchronized)
        {
            var idProfile = _profileManager.GetActiveUserId();
            var secureStorageKey = $"{idProfile}Synchronized";

            _secureManager.Delete(secureStorageKey);
            _secureManager.Save(secureStorageKey, synchronized);
        }

        public bool IsUserSynchronized()
        {
            var idProfile = _profileManager.GetActiveUserId();
            var secureStorageKey = $"{idProfile}Synchronized";

            // A profile with no stored flag reads as false, because a missing key returns
            // default(bool).
            return _secureManager.Get<bool>(secureStorageKey);
        }


    }
}
