/*
 * Advice element repository that adds deletion by profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IAdviceElementsRepository : IRepository<DTO.AdviceElement, AdviceElement>
    {
        void DeleteByProfileId(int idProfile);
    }
}
