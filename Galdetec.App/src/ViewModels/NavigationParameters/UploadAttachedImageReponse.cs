/*
 * Extends the upload image response with the expense identifier and the entity type that the
 * attached image belongs to.
 */
using DTO = Galdetec.App.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class UploadAttachedImageReponse : UploadImageResponse
    {
        public int ExpenseId { get; set; }

        public DTO.Enum.EntityTypeEnum EntityType { get; set; }
    }
}
