using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// Header of an expense group, whose key is IsProcessing: processing expenses first, then processed ones.
    /// </summary>
    public class MenuItemGroupHeaderIsProcessingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isProcessing && isProcessing
                ? LiteralsHelper.GetLiteral("SavedExpensesPage_ProcessingExpenses")
                : LiteralsHelper.GetLiteral("SavedExpensesPage_ProcessedExpenses");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
