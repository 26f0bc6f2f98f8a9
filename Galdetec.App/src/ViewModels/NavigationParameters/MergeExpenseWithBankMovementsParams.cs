/*
 * Carries the expense to match against bank movements and the selected payment method as an
 * integer identifier.
 */
using Galdetec.App.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class MergeExpenseWithBankMovementsParams
    {
        public Expense Expense { get; set; }

        public int SelectedPaymentMethod { get; set; }
    }
}
