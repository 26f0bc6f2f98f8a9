/*
 * Maps a notification's read flag to a row background: unread (false) uses the app's unread-color
 * resource, and read (true) gets plain white.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class NotificationIsReadBackgroundConverter : IValueConverter
    {
	    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	    {
		    // Expects a boxed bool, which is cast directly.
		    if (!(bool) value)
		    {
				return Application.Current.Resources["NotificationNotReadedBackgroundColor"];
			}

		    return Color.White;
	    }

	    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	    {
		    throw new NotImplementedException();
	    }
    }
}
