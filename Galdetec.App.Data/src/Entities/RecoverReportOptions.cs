/*
 * Stores which actions are allowed when recovering a report, as one group of flags for pending
 * reports and one for approved reports. It uses a local auto-incremented key and a synchronization
 * Id.
 */
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class RecoverReportOptions : SynchronizableDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int RepositoryId { get; set; }

        [SynchronizationKey]
        public int Id { get; set; }


        public bool CanRecoverPendingReport { get; set; }

        public bool CanEditHeaderFromPending { get; set; }

        public bool CanAddReceiptFromPending { get; set; }

        public bool CanEditReceiptFromPending { get; set; }

        public bool CanRemoveReceiptFromPending { get; set; }

        public bool CanDeleteReportFromPending { get; set; }

        public bool CanModifyAdvanceFromPending { get; set; }


        /// <summary>
        /// The approved group mirrors the pending one, except that it has no flag for deleting the
        /// report.
        /// </summary>
        public bool CanRecoverApprovedReport { get; set; }

        public bool CanEditHeaderFromApproved { get; set; }

        public bool CanAddReceiptFromApproved { get; set; }

        public bool CanEditReceiptFromApproved { get; set; }

        public bool CanRemoveReceiptFromApproved { get; set; }

        public bool CanModifyAdvanceFromApproved { get; set; }
    }
}
