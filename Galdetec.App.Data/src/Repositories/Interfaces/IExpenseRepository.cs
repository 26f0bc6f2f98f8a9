/*
 * Expense repository with two report-scoped deletes, both taking a profile: one general and one
 * for expenses to review.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IExpenseRepository : IRepository<DTO.Expense, Expense>
    {
        void DeleteByReportId(int reportId, int idProfile);

        void DeleteToReviewByReportId(int reportId, int idProfile);
    }
}
