using System;
using System.Collections.Generic;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// Receives the entity types a committed TransactionContext collected.
    /// </summary>
    public interface ISynchronizationTransactionAware
    {
        void SynchronizeTransaction(IEnumerable<Type> entityTypes, SynchronizationDirection synchronizationDirection);
    }
}
