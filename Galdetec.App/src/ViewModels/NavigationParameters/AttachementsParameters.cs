/*
 * Passes a summarized expense, plus whether it is being reviewed, to the attachments page.
 */
using Galdetec.App.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class AttachementsParameters
    {
        public SummarizedExpense Expense { get; set; }
        public bool IsReview {get;set;}
    }
}
