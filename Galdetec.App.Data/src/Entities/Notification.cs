/*
 * Stores a notification with header, title, message, read and archive flags, an action with its
 * element id and parameters, and its creation time. It derives from TwoWaySynchronizableDataEntity
 * and is synchronized by Id, while RepositoryId is the local auto-incremented key.
 */
using System;
using AutoMapper;
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class Notification : TwoWaySynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int RepositoryId { get; set; }
        [SynchronizationKey]
        public int Id { get; set; }
        public string Header { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public bool IsRead { get; set; }
        public bool IsArchive { get; set; }
        public string Action { get; set; }
        public int ElementId { get; set; }
        public string Parameters { get; set; }
        public DateTime Created { get; set; }
    }
}
