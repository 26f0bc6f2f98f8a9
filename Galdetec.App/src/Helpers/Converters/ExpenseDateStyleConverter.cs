/*
 * Returns the E2.5 style resource for a SummarizedExpense in the Duplicated state, and E2.2 for
 * every other state, null or other type.
 */
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    class ExpenseDateStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SummarizedExpense expense)
            {
                if (expense.State == ExpenseStateEnum.Duplicated)
                {
                    return Application.Current.Resources["E2.5"];
                }
            }
            return Application.Current.Resources["E2.2"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
