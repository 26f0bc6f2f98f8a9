/*
 * Keeps one last-sync timestamp per user and entity type in the SyncMetadata table. Rows are keyed
 * by the type's full name and the user string. All table access runs under the shared
 * Locker.Object lock.
 */
using System;
using System.Linq;
using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// One row holds the last sync time for one user and one entity type.
    /// </summary>
    public class SyncMetadata
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public string Type { get; set; }
        public DateTime Timestamp { get; set; }
        public string User { get; set; }
    }

    public class SynchronizationMetadataStore : ISynchronizationMetadataStore
    {
        private readonly SQLiteConnection _context;
        private bool _hasMetadata;
        /// <summary>
        /// Added to DateTime.MinValue to form the default timestamp for pairs that have never been
        /// synced.
        /// </summary>
        private readonly TimeSpan ONE_YEAR_MARGIN = TimeSpan.FromDays(365); 

        public SynchronizationMetadataStore(IDatabase context)
        {
            _context = context.Connection;
        }

        public DateTime GetEntitySyncTimestamp(string user, Type entityType)
        {
            lock (Locker.Object)
            {
                var metadata = _context.Table<SyncMetadata>().FirstOrDefault(m => m.Type == entityType.FullName && m.User == user);
                // With no row, the result is MinValue plus 365 days, converted to UTC.
                return metadata?.Timestamp ?? DateTime.MinValue.Add(ONE_YEAR_MARGIN).ToUniversalTime();
            }
        }

        /// <summary>
        /// Updates the existing row for the user and type, or inserts one if none exists.
        /// </summary>
        public void SaveEntitySyncTimestamp(string user, Type entityType, DateTime timestamp)
        {
            lock (Locker.Object)
            {
                var metadata = _context.Table<SyncMetadata>().FirstOrDefault(m => m.Type == entityType.FullName && m.User == user);
                if (metadata != null)
                {
                    metadata.Timestamp = timestamp;
                    _context.Update(metadata);
                }
                else
                {
                    metadata = new SyncMetadata()
                    {
                        User = user,
                        Type = entityType.FullName,
                        Timestamp = timestamp
                    };

                    _context.Insert(metadata);
                }
            }
        }

        public void DeleteAll(string user)
        {
            lock (Locker.Object)
            {
                // Deletes the user's rows one by one by Id. Other users' rows are kept.
                foreach (var metadata in _context.Table<SyncMetadata>().Where(m => m.User == user))
                    _context.Delete<SyncMetadata>(metadata.Id);
            }
        }

        public bool IsEmpty()
        {
            // Only a true result is cached. Once any row has been seen, IsEmpty returns false
            // without querying again, while an empty table is queried on every call.
            if (!_hasMetadata)
            {
                lock (Locker.Object)
                    _hasMetadata = _context.Table<SyncMetadata>().Any();
            }
            return !_hasMetadata;
        }
    }
}
