/*
 * String constants naming app events such as report failures, camera and crop actions, show and
 * hide toggles, sign-in responses and refresh requests. Each value equals its member name, so a
 * value seen in a log or subscription maps straight back to its member.
 */
namespace Galdetec.App.Helpers
{
    public class MessageCenter
    {
        #region Constants

        /// <summary>
        /// The values must stay distinct: a listener keyed on one string never sees messages sent
        /// under another, and two members sharing a value would merge their messages.
        /// </summary>
        public const string CannotCreateReport = "CannotCreateReport";

        public const string CannotUpdateReport = "CannotUpdateReport";

        public const string OpenAndroidCamera = "OpenAndroidCamera";

        public const string AcceptAutoCrop = "AcceptAutoCrop";

        public const string CloseAutoCrop = "CloseAutoCrop";

        public const string RefreshSavedExpensesList = "RefreshSavedExpensesList";

        public const string NoCreditsAvailableEvent = "NoCreditsAvailableEvent";

        public const string ComeBackFromBackground = "ComeBackFromBackground";

        /// <summary>
        /// The select and delete items come in show and hide pairs, as does the activity indicator
        /// below; each pair's values differ only in their prefix.
        /// </summary>
        public const string ShowSelectItem = "ShowSelectItem";

        public const string ShowDeleteItem = "ShowDeleteItem";

        public const string HideSelectItem = "HideSelectItem";

        public const string HideDeleteItem = "HideDeleteItem";

        public const string ShowActivityIndicator = "ShowActivityIndicator";

        public const string HideActivityIndicator = "HideActivityIndicator";

        public const string AuthorizeResponse = "AuthorizeResponse";

        public const string ShowPwdChanged = "ShowPwdChanged";

        public const string ShowMailSent = "ShowMailSent";

        public const string ConnectivityError = "ConnectivityError";

        public const string ShowLoginPage = "ShowLoginPage";

        public const string ForceLogout = "ForceLogout";

        public const string ShowToastMessage = "ShowToastMessage";

        public const string RefreshNotificationsCount = "RefreshNotificationsCount";

        public const string OpenNotifications = "OpenNotifications";

        public const string TipFieldTapped = "TipFieldTapped";

        public const string AnimationFinished = "AnimationFinished";

        public const string OpenModal = "OpenModal";

        public const string ReconciliationResult = "ReconciliationResult";
        public const string SavePerDiemResult = "SavePerDiemResult";

        #endregion
    }
}
