/*
 * Passes an observable collection of expenses to the informative expense list page.
 */
using Galdetec.App.DTO;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class InformativeExpenseListParameters
    {
        public ObservableCollection<Expense> ExpensesList { get; set; }
    }
}
