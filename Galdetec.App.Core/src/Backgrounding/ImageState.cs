namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// Where a stored image is in its life; only Queued images are sent by the upload queue. A
    /// capture in processing is queued; a local image is new until its entity is saved, and a saved
    /// one waits (paused) until its entity has a server id.
    /// </summary>
    public enum ImageState
    {
        New = 0,
        Local = New,
        Processing = Queued,
        Queued = 3,
        Uploading = 4,
        Uploaded = 5,
        Succesful = 6,
        Failing = 7,
        Failed = 8,
        Paused = 9,
        Saved = Paused,
        OcrRequested = 11
    }
}
