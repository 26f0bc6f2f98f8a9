/*
 * Compact view of one expense: provider, date, amount with its formatting, category, payment type,
 * state and report link, along with alerts, dynamic fields, attached images and custom VAT
 * amounts. Many members are nullable, so an absent value stays distinct from zero or false, and
 * consumers check HasValue before using them.
 */
using System;
using System.Collections.Generic;
using Galdetec.Service.Http.Enum;

namespace Galdetec.Service.Http.Models
{
    public class SummarizedExpenseApiModel : BaseApiModel
    {
        public string ExternalId { get; set; }

        public string Provider { get; set; }

        public DateTime Date { get; set; }

        public string AmmountStr { get; set; }

        /// <summary>
        /// Nullable, unlike Ammount on ReportApiModel, so consumers must handle an expense that has
        /// no amount.
        /// </summary>
        public decimal? Ammount { get; set; }

        public string Sign { get; set; }

        public int DecimalNumbers { get; set; }

        public string Category { get; set; }

        public int? CategoryId { get; set; }

        public ExpenseStateEnum State { get; set; }

        public string PaymentType { get; set; }

        public int? PaymentTypeId { get; set; }

        public bool? IsRepayable { get; set; }

        /// <summary>
        /// Nullable, so an expense not tied to a report can leave it null, and AddedReportDate is
        /// nullable in the same way.
        /// </summary>
        public int? ReportId { get; set; }

        public DateTime? AddedReportDate { get; set; }

        public int? ProjectId { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// A string here, whereas ReportApiModel holds its RepositoryId as an int.
        /// </summary>
        public string RepositoryId { get; set; }

        public bool HasAlerts { get; set; }

        public bool RejectedFromReport { get; set; }

        public IEnumerable<string> Alerts { get; set; }

        public IEnumerable<DynamicFieldValueApiModel> DynamicFieldValues { get; set; }

        public IEnumerable<AttachedImageApiModel> AttachedImages { get; set; }

        public IEnumerable<CustomVATRateAmountApiModel> CustomVATRateAmounts { get; set; }

        public bool? VATExempt { get; set; }

        public decimal? VATExemptAmount { get; set; }

        public bool IsTip { get; set; }

        public bool? IsDeductible { get; set; }

        public int? ExpenseTypeId { get; set; }

        public int? ExpenseOriginId { get; set; }
    }
}
