/*
 * Stores one selectable item of a dynamic field locally, with the auto-incremented IdRepository as
 * row key and a derived string SyncId tagged as synchronization key.
 */
using SQLite;
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class DynamicFieldItem : SynchronizableDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int IdRepository { get; set; }
        public int Id { get; set; }
        string _syncId { get; set; }
        /// <summary>
        /// SyncId is rebuilt on every read from ExternalId and UserId, so it follows later changes
        /// to either. ExternalId "A7" gives "A7" when UserId is 0 and "A7-12" when UserId is 12.
        /// </summary>
        [SynchronizationKey]
        public string SyncId
        {
            get
            {
                if (UserId == 0)
                {
                    _syncId = ExternalId;
                }
                else
                {
                    _syncId = $"{ExternalId}-{UserId}";
                }
                return _syncId;
            }
            // The assigned value is discarded; the setter recomputes the same derived string.
            set
            {
                if (UserId == 0)
                {
                    _syncId = ExternalId;
                }
                else
                {
                    _syncId = $"{ExternalId}-{UserId}";
                }
            }
        }
        public string ExternalId { get; set; }
        public int DynamicFieldId { get; set; }
        public string Name { get; set; }
        public string CodeValue { get; set; }
        public bool IsDetailRequired { get; set; }
        public int Hits { get; set; }
        public int UserId { get; set; }
        public int? Order { get; set; }
        public bool Default { get; set; }
    }
}
