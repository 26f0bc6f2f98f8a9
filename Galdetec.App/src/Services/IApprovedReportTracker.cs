namespace Galdetec.App.Services
{
    /// <summary>
    /// Fetches the approved reports on a timer while resumed.
    /// </summary>
    public interface IApprovedReportTracker
    {
        void Pause();
        void Resume();
    }
}
