namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// Default both downloads and uploads; PullSync only downloads and PushSync only uploads.
    /// The other names are the ones callers use for the same two directions.
    /// </summary>
    public enum SynchronizationDirection
    {
        Default,
        PullSync,
        PushSync,

        Pull = PullSync,

        Upload = PushSync,
        Up = PushSync,
        FullUp = PushSync,
        OutBound = PushSync,
        ToServer = PushSync
    }
}
