namespace Galdetec.App.DTO
{
    /// <summary>
    /// Whether a picture on the attachments page is attached to its expense on the server.
    /// </summary>
    public enum FileState
    {
        NotAttached,
        Attached,
        Failed
    }
}
