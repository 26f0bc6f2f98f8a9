namespace Galdetec.App.Services
{
    /// <summary>
    /// Synchronizes the master data on a timer while resumed.
    /// </summary>
    public interface IMasterTracker
    {
        void Pause();
        void Resume();
    }
}
