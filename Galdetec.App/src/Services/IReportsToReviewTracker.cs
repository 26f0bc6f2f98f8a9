using System.Threading.Tasks;

namespace Galdetec.App.Services
{
    /// <summary>
    /// Fetches the reports to review on a timer while resumed.
    /// </summary>
    public interface IReportsToReviewTracker
    {
        void Pause();
        void Resume();
        Task UpdateReportsToReview();
    }
}
