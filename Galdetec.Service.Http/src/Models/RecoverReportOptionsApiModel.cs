/*
 * Flags that gate what may be done to a report after it is recovered from the pending state or
 * from the approved state. The two groups mirror each other, except that only the pending group
 * has a flag for deleting the report.
 */
namespace Galdetec.Service.Http.Models
{
    public class RecoverReportOptionsApiModel
    {
        public bool CanRecoverPendingReport { get; set; }
        public bool CanEditHeaderFromPending { get; set; }
        public bool CanAddReceiptFromPending { get; set; }
        public bool CanEditReceiptFromPending { get; set; }
        public bool CanRemoveReceiptFromPending { get; set; }
        public bool CanDeleteReportFromPending { get; set; }
        public bool CanModifyAdvanceFromPending { get; set; }

        public bool CanRecoverApprovedReport { get; set; }
        public bool CanEditHeaderFromApproved { get; set; }
        public bool CanAddReceiptFromApproved { get; set; }
        public bool CanEditReceiptFromApproved { get; set; }
        public bool CanRemoveReceiptFromApproved { get; set; }
        public bool CanModifyAdvanceFromApproved { get; set; }
    }
}
