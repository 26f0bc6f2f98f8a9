/*
 * Maps a field definition to a synchronized SQLite row, with IdRepository as the local key and
 * SyncId as the match key. SyncId is rebuilt from Id and UserId whenever it is accessed. Type,
 * target entity type, default value, required flag, order and validation expression are stored as
 * columns. Records and the nested configuration are held in memory only. AdvanceDynamicField
 * derives from this class.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO;
using SQLite;
using System.Collections.Generic;

namespace Galdetec.App.Data.Entities
{
    public class DynamicField : SynchronizableDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int IdRepository { get; set; }

        private string _syncId { get; set; }

        [SynchronizationKey]
        public string SyncId
        {
            get
            {
                // With UserId 0 the key is plain Id, for example "3"; otherwise Id 3 with UserId 9
                // gives "3-9".
                if (UserId == 0)
                {
                    _syncId = Id.ToString();
                }
                else
                {
                    _syncId = string.Format("{0}-{1}", Id, UserId);
                }

                return _syncId;
            }
            set
            {
                // The assigned value is not used, and the key comes from Id and UserId.
                if (UserId == 0)
                {
                    _syncId = Id.ToString();
                }
                else
                {
                    _syncId = string.Format("{0}-{1}", Id, UserId);
                }
            }
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public DynamicFieldTypeEnum Type { get; set; }

        public DynamicFieldEntityTypeEnum EntityType { get; set; }

        public string DefaultValue { get; set; }

        public bool IsRequired { get; set; }

        public int? Order { get; set; }

        public bool IsFilterable { get; set; }

        public string ValidationExpression { get; set; }

        public int UserId { get; set; }

        [Ignore]
        public IEnumerable<DynamicFieldRecord> Records { get; set; }

        [Ignore]
        public NestedCustomFieldRootConfiguration NestedCustomFieldRootConfiguration { get; set; }
    }
}
