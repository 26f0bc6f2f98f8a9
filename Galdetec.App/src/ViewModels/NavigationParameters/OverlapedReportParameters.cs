/*
 * Passes a single report on to the overlapped report page.
 */
using Galdetec.App.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class OverlapedReportParameters
    {
        public Report Report { get; set; }
    }
}
