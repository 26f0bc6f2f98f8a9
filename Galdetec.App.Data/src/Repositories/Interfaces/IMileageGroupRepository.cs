/*
 * Repository contract pairing DTO.MileageGroup with the MileageGroup entity, with nothing added.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IMileageGroupRepository : IRepository<DTO.MileageGroup, MileageGroup>
    {
    }
}
