/*
 * Returns the HasAlerts flag of a ReportToReview, and false for anything else, including null. An
 * alert marker is then visible only for review items whose flag is set.
 */
using System;
using Galdetec.App.DTO;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
	public class ReportStateListAlertToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is ReportToReview review)
			{
				return review.HasAlerts;
			}

			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
