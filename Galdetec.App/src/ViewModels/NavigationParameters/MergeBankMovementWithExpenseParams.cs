/*
 * Carries a bank movement, held as an Expense, together with the expenses it may be reconciled
 * with.
 */
using Galdetec.App.DTO;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class MergeBankMovementWithExpenseParams
    {
        public Expense BankMovementToReconcile { get; set; }

        public ObservableCollection<Expense> ReconciliableExpensesList { get; set; }
    }
}
