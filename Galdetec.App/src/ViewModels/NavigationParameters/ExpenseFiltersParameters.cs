/*
 * Wraps the current expense filters so that they can be passed along during navigation.
 */
using Galdetec.App.Managers.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class ExpenseFiltersParameters
    {
        public ExpenseFilters ExpenseFilters { get; set; }
    }
}
