/*
 * Chooses placeholder text for a date field. Null gives empty text. An Expense in a reading state
 * with no date gives the reading literal. An Expense whose date is MinValue gives the culture's
 * short date pattern, and any other Expense gives empty text. Non-null values that are not Expense
 * also get the short date pattern.
 */
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    class DatetimePatternToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }

            if (value is Expense expense)
            {
                // The reading message takes precedence over the MinValue check below for
                // ReadingFailed and ReadingSuccess expenses.
                if ((expense.State == ExpenseStateEnum.ReadingFailed || expense.State == ExpenseStateEnum.ReadingSuccess) && (expense.Date == null || expense.Date == DateTime.MinValue))
                {
                    return LiteralsHelper.GetLiteral("ManualExpensePage_Reading");
                }

                // Outside reading states, a null Date is not equal to MinValue, so it yields the
                // empty string, just as a real date does.
                if (expense.Date == DateTime.MinValue)
                    return culture.DateTimeFormat.ShortDatePattern;
                else return "";
            }

            return culture.DateTimeFormat.ShortDatePattern;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
