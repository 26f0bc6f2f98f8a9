namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// Where a stored image is in its life; only Queued images are sent by the upload queue.
    /// </summary>
    public enum ImageState
    {
        New = 0,
        Local = 1,
        Processing = 2,
        Queued = 3,
        Uploading = 4,
        Uploaded = 5,
        Succesful = 6,
        Failing = 7,
        Failed = 8,
        Paused = 9,
        Saved = 10,
        OcrRequested = 11
    }
}
