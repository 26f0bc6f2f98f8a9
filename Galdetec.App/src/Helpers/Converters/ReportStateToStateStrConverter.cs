/*
 * Gives the display text for a report's state: localized literals for most states, "-" where no
 * label applies, and the report's own StateStr for Review and unlisted states when it is
 * non-empty. A value that is not a BaseReport yields "-".
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
	public class ReportStateToStateStrConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
		    BaseReport report = value as BaseReport;

		    if (report == null)
		        return "-";

		    switch (report.State)
		    {
		        case ReportStateEnum.Open:
		        case ReportStateEnum.Editing:
		            return LiteralsHelper.GetLiteral("SavedReportsPage_DraftState");
		        case ReportStateEnum.Review:
        			// A non-empty StateStr overrides the generic review literal, and a null or
        			// empty one falls back to it.
        			return !string.IsNullOrEmpty(report.StateStr) ? report.StateStr : LiteralsHelper.GetLiteral("SavedReportsPage_ReviewState");
		        case ReportStateEnum.Closed:
			        return "-";
				case ReportStateEnum.Rejected:
					return LiteralsHelper.GetLiteral("SavedReportsPage_RejectedState");
		        case ReportStateEnum.Approved:
					return LiteralsHelper.GetLiteral("SavedReportsPage_ApprovedState");
				case ReportStateEnum.RecoverMarked:
				case ReportStateEnum.Recovered:
				case ReportStateEnum.RecoverFinished:
					return LiteralsHelper.GetLiteral("ReportPage_RecoverReport_State");
				// Reports archived by recovery show no label, while overlap-archived ones get
				// their own literal.
				case ReportStateEnum.ArcheivedByRecovered:
					return "-";
				case ReportStateEnum.ArchivedByOverlaped:
					return LiteralsHelper.GetLiteral("ReportPage_OverlapedReport_State");
				default:
		            // Unlisted states, such as ArchivedByMoveReport or Review_Updated, show
		            // StateStr, or "-" when it is null or empty.
		            return !string.IsNullOrEmpty(report.StateStr) ? report.StateStr : "-";
		    }
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
