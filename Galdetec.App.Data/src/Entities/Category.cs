/*
 * Maps a category to a synchronized SQLite row, with IdRepository as the local key and SyncId as
 * the match key. SyncId is derived from Id and UserId on every access, so rows with the same Id
 * but different UserId get different keys.
 */
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class Category : SynchronizableDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int IdRepository { get; set; }

        /// <summary>
        /// Backing value that is overwritten on every get and set of SyncId.
        /// </summary>
        private string _syncId { get; set; }

        [SynchronizationKey]
        public string SyncId
        {
            get
            {
                // With UserId 0 the key is just Id, for example "12"; otherwise it is Id-UserId,
                // so Id 12 with UserId 5 gives "12-5".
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
                // The incoming value is ignored, and the key is rebuilt from Id and UserId in the
                // same way as the getter.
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

        public bool OnlyKM { get; set; }

        public decimal Ammount { get; set; }

        public int IdParentCategory { get; set; }

        public int UserId { get; set; }

        public int CurrencyId { get; set; }

        public bool SelfLimited { get; set; }

        public decimal SelfLimitedAmount { get; set; }

        public bool UseCuotaIVA { get; set; }

        public bool MileageDefaultsOnly { get; set; }

        public int Hits { get; set; }

        public bool OnlyPerDiem { get; set; }

        public bool OnlyIntegrations { get; set; }
    }
}
