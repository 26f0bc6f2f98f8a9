/*
 * Declares delegation support for the logged profile. It lists users to delegate to with an
 * optional filter and checks whether any exist, or whether a filtered result has more. It also
 * reads the delegated user and the delegation type, and holds a flag for showing a finished-sync
 * message.
 */
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using System.Collections.ObjectModel;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IDelegationManager
    {
        /// <summary>
        /// filter defaults to null when the caller omits it.
        /// </summary>
        Collection<ImpersonatedUser> GetUsersToDelegate(int loggedProfileId, string filter = null);
        bool HasUsersToDelegate(int loggedProfileId);
        ImpersonatedUser GetDelegatedUser();

        DelegationTypeEnum GetDelegationType(int loggedProfileId, int delegatedProfileId);

        void SetShowDelegationFinishedSyncMessage(bool show);
        bool ShouldShowDelegationFinishedSyncMessage();
        bool FilteredResultHasMoreUsersToDelegate(int idProfile, string filter);
    }
}
