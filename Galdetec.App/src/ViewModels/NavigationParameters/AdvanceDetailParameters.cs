/*
 * Bundles an advance with its report identifier and two flags that shape how its detail page is
 * shown.
 */
using Galdetec.App.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class AdvanceDetailParameters
    {
        public int ReportId { get; set; }

        public Advance Advance { get; set; }

        public bool ShowToolBarInfoItem { get; set; }

        public bool ToReview { get; set; }
    }
}
