/*
 * Report repository that adds a delete keyed by external id and profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IReportRepository : IRepository<DTO.Report, Report>
    {
        void Delete(int externalId, int idProfile);
    }
}
