/*
 * Holds per-entity report records that pair an id and entity type with a sync direction and a
 * success flag. Only IsSucceeded can be set from outside.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.App.Core.Synchronization
{
    public class SynchronizationReport
    {
        public IEnumerable<EntityReport> GetEntities<TEntity>()
        {
            return null;
        }
    }

    public class EntityReport
    {
        public object Id { get; private set; }
        public Type EntityType { get; private set; }
        public SynchronizationDirection Direction { get; private set; }
        public bool IsSucceeded { get; set; }
    }
}
