/*
 * Maps an advance to a SQLite row that takes part in two-way synchronization. IdRepository is the
 * local auto-incremented key. AdvanceSyncId is the key used to match rows during synchronization,
 * and it is rebuilt from AdvanceId and IsToReview on every read. Dynamic field values and currency
 * rows are held in memory only.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO;
using SQLite;
using System;
using System.Collections.Generic;

namespace Galdetec.App.Data.Entities
{
    public class Advance : TwoWaySynchronizableDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int IdRepository { get; set; }

        /// <summary>
        /// Backing value for AdvanceSyncId; it is overwritten on every get and set, so it always
        /// follows AdvanceId and IsToReview.
        /// </summary>
        private string _advanceSyncId { get; set; }

        [SynchronizationKey]
        public string AdvanceSyncId
        {
            get
            {
                // The key is AdvanceId, a dash, then 1 or 0 for IsToReview; AdvanceId 42 under
                // review gives "42-1", so rows with the same AdvanceId but different IsToReview
                // get different keys.
                _advanceSyncId = string.Format("{0}-{1}", AdvanceId, Convert.ToInt32(IsToReview));
                return _advanceSyncId;
            }
            set
            {
                // The assigned value is discarded, and the key is rebuilt from the current
                // AdvanceId and IsToReview.
                _advanceSyncId = string.Format("{0}-{1}", AdvanceId, Convert.ToInt32(IsToReview));
            }
        }

        public int AdvanceId { get; set; }

        public string Name { get; set; }

        public string Ammount { get; set; }

        public string AmountStr { get; set; }

        public string Sign { get; set; }

        public int DecimalNumbers { get; set; }

        public int AdvanceDetailId { get; set; }

        public int UserId { get; set; }

        public int? ReportId { get; set; }

        public decimal TotalAmount { get; set; }

        public int CurrencyId { get; set; }

        public int StatusId { get; set; }

        public int? WorkflowId { get; set; }

        public int? StepId { get; set; }

        public DateTime? RequestDate { get; set; }

        public DateTime? PickUpDate { get; set; }

        public string Comments { get; set; }

        public int? DaysTrip { get; set; }

        public string RejectReason { get; set; }

        public string Seed { get; set; }

        public bool IsToReview { get; set; }

        public int AdvanceIdentifier
        {
            get
            {
                // Falls back to the local IdRepository when AdvanceId is 0; AdvanceId 0 with
                // IdRepository 7 returns 7.
                if (AdvanceId != 0)
                {
                    return AdvanceId;
                }

                return IdRepository;
            }
        }

        /// <summary>
        /// Ignore keeps these collections out of the SQLite table, so they are not stored with the
        /// row.
        /// </summary>
        [Ignore]
        public IEnumerable<DynamicFieldValue> DynamicFieldValues { get; set; }

        [Ignore]
        public IEnumerable<AdvanceForeignExchange> Currencies { get; set; }
    }
}
