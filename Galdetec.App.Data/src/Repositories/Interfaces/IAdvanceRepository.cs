/*
 * Advance repository adding deletion by report external id and profile, with an optional to-review
 * flag that defaults to false.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IAdvanceRepository : IRepository<DTO.Advance, Advance>
    {
        void DeleteByReportId(int externalId, int idProfile, bool isToReview = false);
    }
}
