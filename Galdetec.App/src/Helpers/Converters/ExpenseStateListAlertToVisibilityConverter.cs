using System;
using System.Globalization;
using Galdetec.App.DTO;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// True for an expense that has alerts; any other value hides the indicator.
    /// </summary>
    public class ExpenseStateListAlertToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is SummarizedExpense expense && expense.HasAlerts;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
