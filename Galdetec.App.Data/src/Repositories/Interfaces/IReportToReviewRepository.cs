/*
 * Repository for reports under review. It deletes one report by external id and profile, and
 * DeleteByUserId takes a single argument named idProfile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
	public interface IReportToReviewRepository : IRepository<DTO.ReportToReview, ReportToReview>
	{
        void Delete(int externalId, int idProfile);

        void DeleteByUserId(int idProfile);
    }
}
