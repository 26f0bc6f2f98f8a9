using System;
using System.Threading.Tasks;

namespace Galdetec.App.Core.Synchronization
{
    public interface ISynchronizerQueue
    {
        /// <summary>
        /// Raised for each task taken off the queue; the handler runs it.
        /// </summary>
        event Func<SynchronizationTask, Task> SynchronizationStarted;

        void PushSynchronization(SynchronizationTask synchronizationTask);

        int GetQueuedSyncs();
    }
}
