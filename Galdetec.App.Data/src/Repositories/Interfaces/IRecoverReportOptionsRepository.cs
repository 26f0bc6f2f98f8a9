/*
 * Repository of report recovery options that adds deletion by profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IRecoverReportOptionsRepository : IRepository<DTO.RecoverReportOptions, RecoverReportOptions>
    {
        void DeleteByProfileId(int profileId);
    }
}
