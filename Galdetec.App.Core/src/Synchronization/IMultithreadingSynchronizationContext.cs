namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// Holds the synchronizer's flags; the platform decides how they are shared between threads.
    /// </summary>
    public interface IMultithreadingSynchronizationContext
    {
        bool IsTransaction { get; set; }

        bool IsSynchronizationDisabled { get; set; }
    }
}
