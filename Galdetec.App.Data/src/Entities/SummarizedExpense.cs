/*
 * Expense summary row derived from TwoWaySynchronizableDataEntity. Most business fields are
 * nullable, so a partly filled expense can be stored. Its alerts, dynamic-field values, images and
 * custom VAT amounts are kept outside the row.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class SummarizedExpense : TwoWaySynchronizableDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The synchronization key is a string, unlike the integer autoincrement Id that serves as
        /// the local row key.
        /// </summary>
        [SynchronizationKey]
        public string ExternalId { get; set; }
        public string Provider { get; set; }
        public DateTime? Date { get; set; }
        public string AmmountStr { get; set; }
        public string Sign { get; set; }
        public int DecimalNumbers { get; set; } = 2;
        /// <summary>
        /// Nullable, so null means no amount recorded rather than zero; DecimalNumbers above
        /// defaults to 2.
        /// </summary>
        public decimal? Ammount { get; set; }
        public int? CurrencyId { get; set; }
        public string Category { get; set; }
        public int? CategoryId { get; set; }

        public int State { get; set; }

        public string PaymentType { get; set; }
        public int? PaymentTypeId { get; set; }
        public bool? IsRepayable { get; set; }

        public int? ReportId { get; set; }
        public DateTime? AddedReportDate { get; set; }
        public int? ProjectId { get; set; }
        public string Notes { get; set; }
        public bool HasAlerts { get; set; }

        public bool IsToReview { get; set; }

        /// <summary>
        /// sqlite-net ignores these collections, so they are not stored and come back null from a
        /// plain read.
        /// </summary>
        [Ignore]
        public IEnumerable<string> Alerts { get; set; }

        [Ignore]
        public IEnumerable<DynamicFieldValue> DynamicFieldValues { get; set; }

        [Ignore]
        public IEnumerable<AttachedImage> AttachedImages { get; set; }

        [Ignore]
        public IEnumerable<CustomVATRateAmount> CustomVATRateAmounts { get; set; }

        public bool? VATExempt { get; set; }
        public decimal? VATExemptAmount { get; set; }

        public string Seed { get; set; }

        public bool RejectedFromReport { get; set; }

        public int? ExpenseTypeId { get; set; }
        public int? ExpenseOriginId { get; set; }
    }
}
