/*
 * Chooses a report icon resource, checking in priority order. A ReportToReview in Review_Updated
 * gets the recovered icon. For a Report, deleted or archived entries get the rejected icon, then
 * pending sync changes get the cloud icon, then recovery states get the recovered icon. Everything
 * else gets the plain report icon.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ReportStateToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
	        if (value is ReportToReview reportToReview)
	        {
		        if (reportToReview.State == ReportStateEnum.Review_Updated)
		        {
			        return Application.Current.Resources["recovered_report_state"];
				}
			}

			if (value is Report report)
	        {
		        if (report.SyncState == Core.Synchronization.SynchronizationState.Deleted || 
		            report.SyncState == Core.Synchronization.SynchronizationState.NewAndDeleted ||
		            report.State == ReportStateEnum.ArcheivedByRecovered || 
		            report.State == ReportStateEnum.ArchivedByOverlaped ||
		            report.State == ReportStateEnum.ArchivedByMoveReport)
		        {
			        return Application.Current.Resources["icon_rejected_report"];
		        }

		        // Coming after the deletion check, a deleted report shows as rejected rather than
		        // cloud; any other SyncState besides NoChanges lands here.
		        if (report.SyncState != Core.Synchronization.SynchronizationState.NoChanges)
		        {
			        return Application.Current.Resources["cloud_report"];
				}

		        if (report.State == ReportStateEnum.RecoverMarked || 
		            report.State == ReportStateEnum.Recovered ||
		            report.State == ReportStateEnum.RecoverFinished)
		        {
			        return Application.Current.Resources["recovered_report_state"];
				}
			}

            return Application.Current.Resources["icon_report"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
