namespace Galdetec.App.Services
{
    /// <summary>
    /// Synchronizes the notifications on a timer while resumed.
    /// </summary>
    public interface INotificationTracker
    {
        void Pause();
        void Resume();
    }
}
