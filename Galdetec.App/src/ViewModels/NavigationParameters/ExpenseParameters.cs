/*
 * Identifies an expense by repository and user, and tells the expense page how it should behave
 * and where it was opened from.
 */
using Galdetec.App.DTO.Enum;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class ExpenseParameters
    {
        public int RepositoryId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// The nullable flags let a caller leave a permission or mode null, which is distinct from
        /// an explicit false.
        /// </summary>
        public bool? CanRemove { get; set; }
        public bool? CanEdit { get; set; }
        public bool? IsReview { get; set; }

        public bool? ExternalValidation { get; set; }

        /// <summary>
        /// Links the expense to its report through the report's external identifier.
        /// </summary>
        public int ReportExternalId { get; set; }

        public bool OpenedByNotification { get; set; }

        public string ExtraInfoBar { get; set; }

        public bool? ExpenseOutOfPeriod { get; set; }
        public bool? CanUndoReconciliationInReport { get; set; }
    }
}
