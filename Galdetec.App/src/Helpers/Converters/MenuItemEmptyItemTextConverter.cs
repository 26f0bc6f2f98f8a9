using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// Text of the empty placeholder row of a group: IsProcessing true for the processing group.
    /// </summary>
    public class MenuItemEmptyItemTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isProcessing && isProcessing
                ? LiteralsHelper.GetLiteral("SavedExpensesPage_EmptyProcessingExpenses")
                : LiteralsHelper.GetLiteral("SavedExpensesPage_EmptyExpenses_Title");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
