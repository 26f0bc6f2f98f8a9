/*
 * Declares profile and session state. It covers the logged, active and master users,
 * impersonation, login from a token response, and the notification subscription. It also covers
 * user groups, culture, credits, custom logo, delegation lists, advice elements and report
 * recovery options. SaveNotificationsEnabledBeforeImpersonation pairs with
 * WereNotificationsEnabledBeforeImpersonation to keep the notification setting across an
 * impersonation.
 */
using System.Threading.Tasks;
using Galdetec.App.DTO;
using IdentityModel.Client;
using System.Collections.Generic;
using System.Globalization;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IProfileManager
    {
        bool HasImpersonationActive();
        void CleanUserDelegated();
        /// <summary>
        /// Returns a nullable bool, so callers must handle a null outcome besides true and false.
        /// </summary>
        Task<bool?> SetImpersonatedUser(int impersonatedUserId);
        /// <summary>
        /// The logged and master user ids are nullable, while GetActiveUserId returns a plain int.
        /// </summary>
        int? GetLogedUserId();
        void SetEULAAccepted(bool eulaAccepted);
        int GetActiveUserId();
        int? GetMasterUserId();
        Profile GetActiveProfile();
        bool ActiveProfileCanTakePicture();
        Profile GetLogedProfile();
        void CleanLogedUser();
        void SubscribeNotifications();
        void UnSubscribeNotifications();
        void SaveNotificationsEnabledBeforeImpersonation();
        bool WereNotificationsEnabledBeforeImpersonation();
        void UpdateUserCredits(int availableCredits, int totalCredits);
        void SaveUserGroups(int idProfile, IEnumerable<int> userGroups);
        IEnumerable<int> GetUserGroups(int idProfile);
        /// <summary>
        /// Takes nullable user ids on both sides of the comparison.
        /// </summary>
        bool HaveTheSameGroups(int? logedUser, int? currentUser);
        CultureInfo GetCultureInfo();
        string GetCultureInfoCode();
        void SetCustomLogo();
        /// <summary>
        /// Takes an IdentityModel TokenResponse and returns a LoginResponse asynchronously.
        /// </summary>
        Task<LoginResponse> Login(TokenResponse tokenResponse);
        RecoverReportOptions GetRecoverReportOptions(int profileId);
        void SaveRecoverReportOptions(RecoverReportOptions options);
        void SaveUsersToDelegate(int profileId, IEnumerable<Data.Entities.UserToDelegate> usersToDelegate);
        bool IsDelegation();
        void SetNotificationsStatus(bool notificationsEnabled);
        bool GetNotificationStatus();
        void SaveAdviceElements(int profileId, IEnumerable<AdviceElement> adviceElements);
        IEnumerable<AdviceElement> GetAdviceElements(bool backToLoggedUser);
        NewFeature GetNewFeature();
        Task<string> GetCustomCompanyInternalInformation();
        bool HasReconciliationV3Enabled();
    }
}
