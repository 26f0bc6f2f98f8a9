using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// The server side of one entity type's synchronization.
    /// </summary>
    public interface ISynchronizationEntityProxy<TEntity> where TEntity : IDataEntity, new()
    {
        Task<ServerResults<TEntity>> UpdateServerEntities(IEnumerable<TEntity> adds, IEnumerable<TEntity> updates, IEnumerable<TEntity> deletes);
    }
}
