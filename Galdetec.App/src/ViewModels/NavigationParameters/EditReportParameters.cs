/*
 * Carries a report to the edit page with flags for editing the report and its periods, plus the
 * review workflow and the owner's identifier.
 */
using Galdetec.App.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class EditReportParameters
    {
        public Report Report { get; set; }
        public bool CandEditReportPeriods { get; set; }
        public bool IsEditable { get; set; }

        public string WorkflowToReview { get; set; }
        public int OwnerUserId { get; set; }
    }
}
