namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// Starts sending queued images when the platform's upload service starts.
    /// </summary>
    public interface IImageUploader
    {
        void Start();
    }
}
