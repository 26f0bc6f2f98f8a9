/*
 * Decides whether a summarized expense shows its payment type: it is hidden only for an Expense
 * flagged IsBankMovement.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
	public class ShowExpensePaymentTypeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var summarizedExpense = (SummarizedExpense) value;
			bool show = true;
			// For a SummarizedExpense that is not an Expense, "as" yields null, so show stays
			// true.
			var expense = summarizedExpense as Expense;
			if (expense != null)
			{
				show = !expense.IsBankMovement;
			}

			return show;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
