/*
 * Carries a base report and whether a fast report should be created from it.
 */
using Galdetec.App.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class ReportParameters
    {
        public BaseReport BaseReport { get; set; }
        public bool CreateFastReport { get; set; }
    }
}
