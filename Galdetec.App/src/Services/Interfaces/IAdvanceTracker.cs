namespace Galdetec.App.Services.Interfaces
{
    /// <summary>
    /// Synchronizes the advances on a timer while resumed.
    /// </summary>
    public interface IAdvanceTracker
    {
        void Pause();
        void Resume();
    }
}
