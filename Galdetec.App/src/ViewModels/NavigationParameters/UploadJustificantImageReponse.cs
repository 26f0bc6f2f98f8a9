/*
 * Adds the conciliator's external identifier to the attached image upload response.
 */
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class UploadJustificantImageReponse : UploadAttachedImageReponse
    {
        public string ConciliatorExternalId { get; set; }
    }
}
