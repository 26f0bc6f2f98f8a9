namespace Galdetec.App.Services
{
    /// <summary>
    /// Checks the maintenance status on a timer while resumed.
    /// </summary>
    public interface IMaintenanceTracker
    {
        void Pause();
        void Resume();
    }
}
