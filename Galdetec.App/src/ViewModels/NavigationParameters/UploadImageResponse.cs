using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    /// <summary>
    /// Contains the response data of an upload image request
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UploadImageResponse
    {
        /// <summary>
        /// Gets or sets the external identifier of the given image
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the repository identifier associated to the given image
        /// </summary>
        public string RepositoryId { get; set; }

        /// <summary>
        /// Gets or sets the image path of the image that has been uploaded
        /// </summary>
        public string ImagePath { get; set; }
    }
}
