/*
 * Turns an advance status, bound as a boxed int, into its localized label. It looks up one
 * LiteralsHelper key per known status, and returns "-" for unknown numbers or values that are not
 * int.
 */
using Galdetec.App.DTO.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class AdvanceStateToStateStrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // As in the colour converter, a boxed enum value fails this int test and shows "-".
            // Callers must bind the raw int.
            if (value is int)
            {
                var state = (AdvanceStatusEnum)value;
                switch (state)
                {
                    case AdvanceStatusEnum.Requested:
                        return LiteralsHelper.GetLiteral("SavedAdvancePage_RequestedState");
                    case AdvanceStatusEnum.Current:
                        return LiteralsHelper.GetLiteral("SavedAdvancePage_CurrentState");
                    case AdvanceStatusEnum.Rejected:
                        return LiteralsHelper.GetLiteral("SavedAdvancePage_RejectedState");
                    case AdvanceStatusEnum.Approved:
                        return LiteralsHelper.GetLiteral("SavedAdvancePage_ApprovedState");
                    case AdvanceStatusEnum.Liquidated:
                        return LiteralsHelper.GetLiteral("SavedAdvancePage_LiquidatedState");
                    // An undefined status number shows the same dash as a missing value, not an
                    // empty string.
                    default:
                        return "-";
                }
            }

            return "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
