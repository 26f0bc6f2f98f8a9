using System;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// Base API model.
    /// </summary>
    public abstract class BaseApiModel
    {
        /// <summary>
        /// Gets or sets the date of the last update.
        /// </summary>
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the entity is deleted.
        /// </summary>
        public bool IsRemoved { get; set; }
    }
}
