/*
 * Adds a report identifier to the expense image upload response; its constructor only calls the
 * base constructor.
 */
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class UploadExpenseRealTimeReconciliationImageResponse : UploadExpenseImageResponse
    {
        public int ReportId { get; set; }

        public UploadExpenseRealTimeReconciliationImageResponse() : base()
        {
        }
    }
}
