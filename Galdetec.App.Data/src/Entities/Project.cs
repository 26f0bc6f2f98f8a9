/*
 * Stores a project with a Hits counter, keyed locally by IdRepository and synchronized by a string
 * built from Id and UserId.
 */
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class Project : SynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        string _syncId { get; set; }
        /// <summary>
        /// SyncId is recomputed on each read: Id 3 with UserId 0 yields "3", and with UserId 8
        /// yields "3-8". Values assigned through the setter are replaced by the same derived
        /// string.
        /// </summary>
        [SynchronizationKey]
        public string SyncId
        {
            get
            {
                if (UserId == 0)
                {
                    _syncId = Id.ToString();
                }
                else
                {
                    _syncId = $"{Id}-{UserId}";
                }
                return _syncId;
            }
            set
            {
                if (UserId == 0)
                {
                    _syncId = Id.ToString();
                }
                else
                {
                    _syncId = $"{Id}-{UserId}";
                }
            }
        }
        public int Id { get; set; }
        public string Name { get; set; }
        public int UserId { get; set; }
        public int Hits { get; set; }
    }
}
