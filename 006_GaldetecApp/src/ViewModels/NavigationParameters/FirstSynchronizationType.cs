namespace Galdetec.App.ViewModels.NavigationParameters
{
    /// <summary>
    /// Which synchronization the first-sync screen starts. A login runs the full sync and a
    /// delegation the impersonation group, so those names share their values.
    /// </summary>
    public enum FirstSynchronizationType
    {
        ResynchronizeAll,
        SynchronizeAll,
        ImpersonationSynchronization,
        FirstLogin = SynchronizeAll,
        AfterLogout = SynchronizeAll,
        DelegatedUser = ImpersonationSynchronization,
        DelegatedUserFirstTime = ImpersonationSynchronization
    }
}
