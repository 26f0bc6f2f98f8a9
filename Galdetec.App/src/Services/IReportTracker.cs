namespace Galdetec.App.Services
{
    /// <summary>
    /// Synchronizes expenses, reports and advances on a timer while resumed.
    /// </summary>
    public interface IReportTracker
    {
        void Pause();
        void Resume();
        void UpdateExpenseReportAndAdvanceEntities();
    }
}
