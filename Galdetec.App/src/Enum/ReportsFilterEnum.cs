/*
 * Report list filters for user, review and approved reports, numbered from 1.
 */
namespace Galdetec.App.Enum
{
	public enum ReportsFilterEnum
	{
		UserReports = 1,
		ReviewReports = 2,
		ApprovedReports = 3
	}
}
