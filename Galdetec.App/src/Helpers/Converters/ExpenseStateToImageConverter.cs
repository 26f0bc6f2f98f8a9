/*
 * For a SummarizedExpense whose State is Completed or Validated, returns the ok_detail resource,
 * so a bound image shows it only for those expenses. Every other state, and any value that is not
 * a SummarizedExpense, gives an empty string. Conversion back throws.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpenseStateToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is SummarizedExpense expense))
            {
                return "";
            }

            switch (expense.State)
            {
                case ExpenseStateEnum.Completed:
                case ExpenseStateEnum.Validated:
                    return Application.Current.Resources["ok_detail"];
                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
