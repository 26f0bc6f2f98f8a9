/*
 * Report liquidation repository that adds deletion by report id combined with profile id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
	public interface IReportLiquidationRepository : IRepository<DTO.ReportLiquidation, ReportLiquidation>
	{
		void DeleteByReportIdAndIdProfile(int reportId, int profileId);
	}
}
