/*
 * Repository of advance foreign exchange entries, adding a delete scoped by both advance id and
 * profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IAdvanceForeignExchangeRepository : IRepository<DTO.AdvanceForeignExchange, AdvanceForeignExchange>
    {
        void DeleteByAdvanceIdAndIdProfile(int advanceId, int profileId);
    }
}
