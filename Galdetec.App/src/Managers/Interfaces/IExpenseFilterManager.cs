/*
 * Declares producing the candidate filters and applying chosen filters to a sequence of summarized
 * expenses.
 */
using System.Collections.Generic;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IExpenseFilterManager
    {
        ExpenseFilters GetCandidateFilters();
        IEnumerable<SummarizedExpense> FilterExpenses(ExpenseFilters filters, IEnumerable<SummarizedExpense> expenseData);
    }
}
