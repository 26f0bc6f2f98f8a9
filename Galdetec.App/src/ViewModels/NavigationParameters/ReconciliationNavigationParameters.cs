/*
 * Describes a reconciliation outcome: the expense involved, an optional report identifier and the
 * result value.
 */
using Galdetec.App.Enum;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    public class ReconciliationNavigationParameters
    {
        public int ReconciliationExpenseId { get; set; }
        public int? ReconciliationReportIdentifier { get; set; }
        public ReconciliationResultsEnum ReconciliationResults { get; set; }
    }
}
