/*
 * Supplies placeholder text for expense entry fields. When the bound value is an OnBudget or
 * CardTransactionPendingReconciled state, every field gets the same localized reading literal
 * whatever the parameter. Otherwise the binding's ConverterParameter selects a per-field
 * placeholder.
 */
using System;
using System.Globalization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    internal class ExpenseStateToPlaceHolderConverter : IValueConverter
    {
        /// <summary>
        /// Formatted with FORMAT and the binding culture, so the total placeholder reads "0.00" in
        /// a culture with a dot separator and "0,00" in one that uses a comma.
        /// </summary>
        private static readonly decimal ZERO = 0.0M;
        private const string TOTAL = "TOTAL";
        private const string PROVIDER = "PROVIDER";
        private const string TIN = "TIN";
        private const string INVOICE_NUMBER = "INVOICE_NUMBER";
        private const string FORMAT = "0.00";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ExpenseStateEnum state && (state == ExpenseStateEnum.OnBudget ||
                state == ExpenseStateEnum.CardTransactionPendingReconciled))
            {
                return LiteralsHelper.GetLiteral("ManualExpensePage_Reading");
            }
            else
            {
                // The parameter is read with as, so a non-string, null or unknown parameter falls
                // to the default case and yields an empty string.
                switch (parameter as string)
                {
                    case TOTAL:
                        return ZERO.ToString(FORMAT, culture);
                    case PROVIDER:
                        return LiteralsHelper.GetLiteral("ManualExpensePage_ProviderName");
                    case TIN:
                        return LiteralsHelper.GetLiteral("ExpensePage_TIN");
                    case INVOICE_NUMBER:
                        return LiteralsHelper.GetLiteral("ExpensePage_InvoiceNumber");
                    default:
                        return "";
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
