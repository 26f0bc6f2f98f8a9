/*
 * Carries what one page hands the next when expenses are added to a report: the report, whether it
 * is new, an optional period and the expenses.
 */
using Galdetec.App.DTO;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class AddExpensesToReportParameters
    {
        public bool IsNewReport { get; set; }
        public Report ReportData { get; set; }
        /// <summary>
        /// Both period bounds are nullable, so a caller may leave either end open.
        /// </summary>
        public DateTime? StartPeriod { get; set; }
        public DateTime? EndPeriod { get; set; }
        public ObservableCollection<MenuItemSummarizedExpense> ExpensesData { get; set; }
    }
}
