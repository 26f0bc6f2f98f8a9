/*
 * Request body that sets the read and archive flags of one notification, chosen by id.
 */
namespace Galdetec.Service.Http.Models
{
    public class PutNotificationApiModel
    {
        public int Id { get; set; }
        public bool IsRead { get; set; }
        public bool IsArchive { get; set; }
    }
}
