/*
 * Picks a state color from the application resources for a report state: draft, pending, rejected,
 * approved and recovered states each map to their own resource key. Any other state, and any value
 * that is not a ReportStateEnum, falls back to the draft color, so every input maps to one of
 * these five keys.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ReportStateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ReportStateEnum)
            {
                switch ((ReportStateEnum) value)
                {
                    // Open and Editing share the draft color with the fallback cases.
                    case ReportStateEnum.Open:
                    case ReportStateEnum.Editing:
                        return (Color) Application.Current.Resources["ReportDraftStateColor"];

                    // Both review states show as pending, so an updated review is not told apart
                    // by color.
                    case ReportStateEnum.Review:
                    case ReportStateEnum.Review_Updated:
                        return (Color) Application.Current.Resources["ReportPendingStateColor"];

                    case ReportStateEnum.Rejected:
                        return (Color) Application.Current.Resources["ReportRejectStateColor"];

                    case ReportStateEnum.Approved:
                        return (Color) Application.Current.Resources["ReportApprovedStateColor"];

                    // All three recovery stages share one color.
                    case ReportStateEnum.RecoverMarked:
                    case ReportStateEnum.Recovered:
                    case ReportStateEnum.RecoverFinished:
                        return (Color) Application.Current.Resources["ReportRecoveredStateColor"];

                    default:
                        return (Color) Application.Current.Resources["ReportDraftStateColor"];
                }
            }
            return (Color) Application.Current.Resources["ReportDraftStateColor"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
