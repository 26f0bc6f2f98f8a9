namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The manual conciliation API model.
    /// </summary>
    public class ManualConciliationApiModel
    {
        /// <summary>
        /// Gets or sets the expense external id.
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the repository id.
        /// </summary>
        public string RepositoryId { get; set; }
        
        /// <summary>
        /// Gets or sets the external id of the conciliator.
        /// </summary>
        public string ConciliatorExternalId { get; set; }
        
        /// <summary>
        /// Gets or sets the image of the receipt.
        /// </summary>
        public string Image { get; set; }
    }
}
