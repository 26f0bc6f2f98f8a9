using System;
using System.Globalization;
using Galdetec.App.DTO;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    /// <summary>
    /// True for an expense with a date set; null and DateTime.MinValue count as unset.
    /// </summary>
    public class MinDateExpenseToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is SummarizedExpense expense && expense.Date.HasValue && expense.Date.Value != DateTime.MinValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
