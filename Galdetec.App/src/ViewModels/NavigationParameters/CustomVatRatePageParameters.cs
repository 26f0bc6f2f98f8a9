/*
 * Input for a custom VAT rate page: the expense and its date, plus an optional category, amount
 * and edit flag, each null when not given.
 */
using Galdetec.App.DTO;
using System;
using Xamarin.Forms.Internals;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [Preserve(AllMembers = true)]
    public class CustomVatRatePageParameters
    {
        public Expense Expense { get; set; }
        public DateTime ExpenseDate { get; set; }
        public int? CategoryId { get; set; }
        public decimal? Amount { get; set; }
        public bool? CanEdit { get; set; }
    }
}
