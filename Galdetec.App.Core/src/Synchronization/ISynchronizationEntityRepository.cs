using System.Collections.Generic;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// The local side of one entity type's synchronization.
    /// </summary>
    public interface ISynchronizationEntityRepository<TEntity> where TEntity : IDataEntity, new()
    {
        void UpdateDatabaseEntities(List<TEntity> adds, List<TEntity> updates);

        void ResolveConflict(TEntity local, TEntity remote, SynchronizationDirection direction);
    }
}
