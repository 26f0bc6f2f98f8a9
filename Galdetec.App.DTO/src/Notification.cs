using System;

namespace Galdetec.App.DTO
{
    /// <summary>
    /// Notification sent to the user, stored locally and synchronized both ways.
    /// </summary>
    /// <seealso cref="Galdetec.App.DTO.BaseModel" />
    public class Notification : BaseModel
    {
        /// <summary>
        /// Local key of the stored row.
        /// </summary>
        public int RepositoryId { get; set; }

        /// <summary>
        /// Server id.
        /// </summary>
        public int Id { get; set; }

        public string Header { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public bool IsRead { get; set; }

        public bool IsArchive { get; set; }

        /// <summary>
        /// Names what the notification opens, e.g. "Expense".
        /// </summary>
        public string Action { get; set; }

        public int ElementId { get; set; }

        /// <summary>
        /// Raw parameter string read by NotificationHelper.
        /// </summary>
        public string Parameters { get; set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// Page the detail view shows, taken from the parameters; not stored.
        /// </summary>
        public string WebViewUrl { get; set; }
    }
}
