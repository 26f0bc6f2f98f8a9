/*
 * Stores a payment type with its repayment, reconciliation and usage flags. The synchronization
 * key combines Id with UserId, so the same Id yields a distinct key for each user.
 */
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class PaymentType : SynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int IdRepository { get; set; }
        string _syncId { get; set; }
        /// <summary>
        /// SyncId is rebuilt on every read from Id and UserId: Id 5 with UserId 0 gives "5", and
        /// with UserId 9 gives "5-9". The setter ignores the assigned value and recomputes the same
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
        public bool IsRepayable { get; set; }
        public bool IsReconcilable { get; set; }
        public int UserId { get; set; }
        public bool MileageDefaultsOnly { get; set; }
        public int Hits { get; set; }
        public int? ConciliationType { get; set; }
        public bool OnlyIntegrations { get; set; }
    }
}
