/*
 * A report set up for review: its alerts, expenses, mileages, advances, liquidations and dynamic
 * field values, together with edit and delete permissions and a digital-signature flag. The
 * constructor gives every collection an empty list, so a new instance can be enumerated without
 * null checks, unlike ReportApiModel, whose collections start out null.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.DTO.Enum;

namespace Galdetec.Service.Http.Models
{
    public class ReportToReviewApiModel : BaseApiModel
    {
        public int ExternalId { get; set; }

        public string Name { get; set; }

        public DateTime Date { get; set; }

        public string UserName { get; set; }

        public ReportStateEnum State { get; set; }

        public string StateStr { get; set; }

        public string AmmountStr { get; set; }

        public decimal Ammount { get; set; }

        public string Sign { get; set; }

        public int DecimalNumbers { get; set; }

        public bool HasAlerts { get; set; }

        public IEnumerable<string> Alerts { get; set; }

        public IEnumerable<ExpenseApiModel> ExpensesV3 { get; set; }
        public IEnumerable<MileageApiModel> MileagesV3 { get; set; }

        public bool CanDelete { get; set; }

        public bool CanEdit { get; set; }

        public bool ExternalValidation { get; set; }

        public int UserId { get; set; }

        /// <summary>
        /// Nullable, so a report that was never recovered is kept apart from every enum value.
        /// </summary>
        public ReportRecoverStateEnum? RecoverState { get; set; }

        public DateTime? StartPeriod { get; set; }

        public DateTime? EndPeriod { get; set; }

        public List<AdvanceReportToReviewApiModel> Advances { get; set; }

        public List<ReportLiquidationApiModel> ReportLiquidations { get; set; }

        public string LiquidationResult { get; set; }

        public List<DynamicFieldValueApiModel> DynamicFieldValues { get; set; }

        public string WorkflowName { get; set; }

        public bool DigitalSignatureRequired { get; set; }

        /// <summary>
        /// Sets all six collections to empty lists; the setters stay public, so anything that
        /// assigns null afterwards undoes this default.
        /// </summary>
        public ReportToReviewApiModel()
        {
            Alerts = new List<string>();
            ExpensesV3 = new List<ExpenseApiModel>();
            MileagesV3 = new List<MileageApiModel>();
            Advances = new List<AdvanceReportToReviewApiModel>();
            ReportLiquidations = new List<ReportLiquidationApiModel>();
            DynamicFieldValues = new List<DynamicFieldValueApiModel>();
        }
    }
}
