namespace Galdetec.App.Services
{
    /// <summary>
    /// Refreshes the expenses while tickets are being processed: often in the foreground, less
    /// often in the background, not at all when stopped.
    /// </summary>
    public interface ITicketStateTracker
    {
        void RequestTicketStatesFromServer();
        void SetForegroundMode();
        void SetBackgroundMode();
        void Stop();
    }
}
