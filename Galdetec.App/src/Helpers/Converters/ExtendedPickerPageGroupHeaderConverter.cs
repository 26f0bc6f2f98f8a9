/*
 * Turns the group key of the extended picker list into its header title. Favourite gives the
 * localized most-used title and Normal gives the all-options title.
 */
using Galdetec.App.Components;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExtendedPickerPageGroupHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var title = "";
            switch ((ExtendedPickerValueType)value)
            {
                case ExtendedPickerValueType.Favourite:
                    title = LiteralsHelper.GetLiteral("ExtendedPickerPage_MoreUsed");
                    break;
                case ExtendedPickerValueType.Normal:
                    title = LiteralsHelper.GetLiteral("ExtendedPickerPage_AllTheOptions");
                    break;
            }
            // Any other ExtendedPickerValueType matches no case, so the header stays an empty
            // string.
            return title;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
