/*
 * Extends the ticket body with ExternalId; without a DataMember attribute, ExternalId is left out
 * of data-contract serialization.
 */
using System.Runtime.Serialization;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [DataContract]
    public class AttachmentImageBody : TicketBody
    {
        public string ExternalId { get; set; }
    }
}
