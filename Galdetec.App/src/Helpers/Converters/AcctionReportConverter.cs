using System;
using System.Globalization;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// Text of the report's send button for the user type (an int): free users request, others request approval.
    /// </summary>
    public class AcctionReportConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int userType && userType == (int)UserTypeEnum.Free
                ? LiteralsHelper.GetLiteral("CommonMobileApp_Request")
                : LiteralsHelper.GetLiteral("ReportPage_RequestAproval");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
