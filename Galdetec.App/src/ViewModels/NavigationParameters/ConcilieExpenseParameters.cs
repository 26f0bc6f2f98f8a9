/*
 * Carries an expense to reconcile, together with the Justificant collection of expenses, to the
 * page that performs the reconciliation.
 */
using Galdetec.App.DTO;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class ConcilieExpenseParameters
    {
        public Expense ExpenseToConcilie { get; set; }

        public ObservableCollection<Expense> Justificant { get; set; }
    }
}
