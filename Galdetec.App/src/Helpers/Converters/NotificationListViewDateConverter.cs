/*
 * Formats a notification date as a list header: uppercased localized words for today or yesterday,
 * otherwise a day, short month and year string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
	public class NotificationListViewDateConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			DateTime time = (DateTime) value;

			// Exact equality matches only midnight values, so today at 10:30 falls through to the
			// date format.
			if (time.Equals(DateTime.Today))
			{
				return LiteralsHelper.GetLiteral("Notification_Today")?.ToUpper();
			}
			if (time.Equals(DateTime.Today.AddDays(-1)))
			{
				return LiteralsHelper.GetLiteral("Notification_Yesterday")?.ToUpper();
			}

			return time.ToString("d MMM yyyy");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
