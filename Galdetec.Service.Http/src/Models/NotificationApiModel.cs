/*
 * A notification as camelCase JSON: texts, read and archive flags, an action with an element id
 * and a parameters string, and its creation time.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Notification API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class NotificationApiModel
    {
        public int Id { get; set; }

        public string Header { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public bool IsRead { get; set; }

        public bool IsArchive { get; set; }

        public string Action { get; set; }

        public int ElementId { get; set; }

        public string Parameters { get; set; }

        /// <summary>
        /// Not nullable, so a value missing from the JSON deserializes as DateTime.MinValue.
        /// </summary>
        public DateTime Created { get; set; }
    }
}
