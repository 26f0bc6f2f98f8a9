/*
 * Lets listeners subscribe to a Synchronized event that carries a SynchronizationResult.
 */
using System;
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Repositories
{
    public interface ISynchronizationTracker
    {
        event Action<SynchronizationResult> Synchronized;
    }
}
