using System;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    /// <summary>
    /// Encapsulates extra information. These additional information is returned in the expense navigation to the expense
    /// </summary>
    public class UploadImageExtraParameters
    {
        /// <summary>
        /// File identifier of the ticket image
        /// </summary>
        public Guid FileId { get; set; }

        /// <summary>
        /// Entity identifier for relating the image with a specific entity
        /// </summary>
        public int EntityId { get; set; }

        /// <summary>
        /// Entity type for relating the image with a specific entity
        /// (Expense, ReportJustificant, ExpenseAttachedImage...)
        /// </summary>
        public int EntityType { get; set; }

        /// <summary>
        /// Image type of the ticket image that is being uploaded
        /// (Ticket, Attachment, JustificantTicket...)
        /// </summary>
        public int ImageType { get; set; }

        /// <summary>
        /// Repository where the ticket is going to be saved
        /// </summary>
        public string RepositoryId { get; set; }
    }
}
