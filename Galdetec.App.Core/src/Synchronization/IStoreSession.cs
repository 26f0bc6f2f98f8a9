using System;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// One database transaction; disposing it commits only if Commit was called.
    /// </summary>
    public interface IStoreSession : IDisposable
    {
        void Commit();
    }
}
