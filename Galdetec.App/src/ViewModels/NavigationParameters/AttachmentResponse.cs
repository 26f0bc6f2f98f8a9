/*
 * Response to an attachment upload, read by data contract from the camel-case keys repositoryId,
 * imageId and imagePath.
 */
using System.Runtime.Serialization;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [DataContract]
    public class AttachmentResponse
    {
        [DataMember(Name = "repositoryId")]
        public int RepositoryId { get; set; }

        [DataMember(Name = "imageId")]
        public int ImageId { get; set; }

        [DataMember(Name = "imagePath")]
        public string ImagePath { get; set; }
    }
}
