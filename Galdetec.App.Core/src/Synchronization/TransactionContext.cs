/*
 * Collects the entity types committed inside a using block and, on Dispose, asks the synchronizer
 * to synchronize them together. Disposing without any commit does nothing.
 */
using System;
using System.Collections.Generic;

using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization
{
    public class TransactionContext : IDisposable
    {
        private List<Type> _entityTypes;
        private SynchronizationDirection _synchronizationDirection;
        public ISynchronizationTransactionAware _synchronizer;

        public bool Commited { get; private set; }

        public TransactionContext(ISynchronizationTransactionAware synchronizer)
        {
            _synchronizer = synchronizer;
            _entityTypes = new List<Type>();
            _synchronizationDirection = SynchronizationDirection.Default;
            Commited = false;
        }

        /// <summary>
        /// Each call appends its type, keeping duplicates, and overwrites the direction. Only the
        /// direction from the last Commit is used: committing A with PushSync and then B with
        /// Default syncs both with Default.
        /// </summary>
        public void Commit<TEntity>(SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default)
        {
            Commited = true;
            _entityTypes.Add(typeof(TEntity));
            _synchronizationDirection = synchronizationDirection;
        }

        public void Dispose()
        {
            if (Commited)
            {
                _synchronizer.SynchronizeTransaction(_entityTypes, _synchronizationDirection);
            }
        }
    }
}
