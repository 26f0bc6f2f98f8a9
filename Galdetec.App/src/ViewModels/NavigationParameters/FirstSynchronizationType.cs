namespace Galdetec.App.ViewModels.NavigationParameters
{
    /// <summary>
    /// Which synchronization the first-sync screen starts. A login and the first delegation to a
    /// user run the full sync, later delegations the impersonation group, so those names share
    /// their values.
    /// </summary>
    public enum FirstSynchronizationType
    {
        ResynchronizeAll,
        SynchronizeAll,
        ImpersonationSynchronization,
        FirstLogin = SynchronizeAll,
        AfterLogout = SynchronizeAll,
        DelegatedUser = ImpersonationSynchronization,
        DelegatedUserFirstTime = SynchronizeAll
    }
}
