/*
 * Links an expense external id to a conciliator external id, with an image string; every field is
 * text.
 */
namespace Galdetec.App.DTO
{
    public class ManualConciliation
    {
        public string ExternalId { get; set; }
        public string RepositoryId  { get; set; }
        public string ConciliatorExternalId { get; set; }
        public string Image { get; set; }
    }
}
