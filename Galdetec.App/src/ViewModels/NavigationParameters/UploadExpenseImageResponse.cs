/*
 * Extends the upload image response with credit counts and a currency identifier returned for an
 * expense image.
 */
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class UploadExpenseImageResponse : UploadImageResponse
    {
        public int Credits { get; set; }

        public int AvailableCredits { get; set; }

        public int CurrencyId { get; set; }
    }
}
