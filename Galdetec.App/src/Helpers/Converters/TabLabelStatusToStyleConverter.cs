/*
 * Selects a tab label style from the app resources: the active style for a boxed true, and the
 * inactive one for false, null or any other value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    internal class TabLabelStatusToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
                // The inactive style is the default, replaced only when the value is a true bool.
                Style returnStyle = (Style)Application.Current.Resources["InActiveTabLabel"];
                if (value is bool isActive && isActive == true)
                    returnStyle = (Style)Application.Current.Resources["ActiveTabLabel"];

                return returnStyle;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
}
