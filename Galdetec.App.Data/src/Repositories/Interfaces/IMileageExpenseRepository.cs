/*
 * Mileage repository that also exposes the Synchronized event through ISynchronizationTracker. It
 * adds report-scoped deletes, one general and one for items to review.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
	public interface IMileageExpenseRepository : IRepository<DTO.Mileage, Mileage>, ISynchronizationTracker
	{
        void DeleteByReportId(int reportId, int idProfile);

        void DeleteToReviewByReportId(int reportId, int idProfile);
    }
}
