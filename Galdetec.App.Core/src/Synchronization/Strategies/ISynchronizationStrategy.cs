using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization.Strategies
{
    /// <summary>
    /// Decides how one entity type's local and server changes are merged. Synchronizers pick one
    /// by name through SynchronizatonStrategyAttribute.
    /// </summary>
    public interface ISynchronizationStrategy
    {
        Task<SyncResult> Synchronize<TEntity>(SynchronizationEntityContext<TEntity> context) where TEntity : IDataEntity, new();
    }
}
