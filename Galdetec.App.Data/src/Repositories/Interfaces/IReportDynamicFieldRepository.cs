/*
 * Report dynamic field repository that adds deletion by user id, with no profile argument.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IReportDynamicFieldRepository : IRepository<DTO.ReportDynamicField, ReportDynamicField>
    {
        void DeleteByUserId(int userId);
    }
}
