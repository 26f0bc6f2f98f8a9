/*
 * Picks a text style for a report's name based on the report's state, for use in Xamarin.Forms
 * bindings. Both styles are looked up in the running application's resource dictionary on every
 * call.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;
using Style = Xamarin.Forms.Style;

namespace Galdetec.App.Helpers.Converters
{
    public class ReportNameColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
	        // Any of the three archived states gets the E1.4 style; other states and non-Report
	        // values get E1.1.
	        if (value is Report item)
	        {
		        if (item.State == ReportStateEnum.ArchivedByOverlaped || item.State == ReportStateEnum.ArcheivedByRecovered || item.State == ReportStateEnum.ArchivedByMoveReport)
		        {
			        return (Style) Application.Current.Resources["E1.4"];
				}
	        }

            // A null value also ends up here, because the type pattern never matches null.
            return (Style) Application.Current.Resources["E1.1"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so bindings that use this converter must be one-way.
            throw new NotImplementedException();
        }

    }
}
