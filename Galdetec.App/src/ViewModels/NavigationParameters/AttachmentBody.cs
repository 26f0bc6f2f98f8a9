/*
 * Request body for an attachment, serialized by data contract under the camel-case names given in
 * each DataMember attribute.
 */
using System.Runtime.Serialization;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [DataContract]
    public class AttachmentBody
    {
        [DataMember(Name = "repositoryId")]
        public int RepositoryId { get; set; }

        [DataMember(Name = "externalId")]
        public string ExternalId { get; set; }

        [DataMember(Name = "image")]
        public string Image { get; set; }

    }
}
