/*
 * Maps an advance status, bound as a boxed int, to a colour from the application resources.
 * Requested gives Orange1, Current gives Green1, Rejected gives Red1 and Approved gives DarkBlue1.
 * Liquidated, unknown numbers and non-int values all give Gray1.
 */
using Galdetec.App.DTO.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class AdvanceStateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed AdvanceStatusEnum is not an int under the is test, so it skips the switch
            // and falls to Gray1. The status must arrive as a plain int.
            if (value is int)
            {
                var state = (AdvanceStatusEnum) value;
                switch (state)
                {
                    case AdvanceStatusEnum.Requested:
                        return (Color)Application.Current.Resources["Orange1"];
                    case AdvanceStatusEnum.Current:
                        return (Color)Application.Current.Resources["Green1"];
                    case AdvanceStatusEnum.Rejected:
                        return (Color)Application.Current.Resources["Red1"];
                    case AdvanceStatusEnum.Approved:
                        return (Color)Application.Current.Resources["DarkBlue1"];
                    case AdvanceStatusEnum.Liquidated:
                        return (Color)Application.Current.Resources["Gray1"];
                    // Integers that match no listed status land here and share Liquidated's gray.
                    default:
                        return (Color)Application.Current.Resources["Gray1"];
                }
            }
            return (Color)Application.Current.Resources["Gray1"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
