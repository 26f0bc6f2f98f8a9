/*
 * Defines the expense row and its satellites: per-diem headers and day items joined by
 * ExpenseExternalId, and link rows pairing an expense with a bank movement by external ids.
 * Expense extends SummarizedExpense with receipt, tax, tip and reconciliation fields, and holds
 * its per-diem data and reconciled movement ids in ignored properties that have no columns.
 * RecordValue is a plain id, name and value holder with no table attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class RecordValue
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Expense : SummarizedExpense
    {
        public int? OriginCurrencyId { get; set; }
        public decimal? OriginAmmount { get; set; }
        public bool IsBankinterConciliation { get; set; }

        public bool NeedReceipt { get; set; }
        public bool IsJustificant { get; set; }
        public string JustificantExternalId { get; set; }
        public string ImagePath { get; set; }
        public DateTime ImageURLGeneration { get; set; }
        public bool? IsTip { get; set; }
        public bool? IsDeductible { get; set; }
        public bool HasAssociatedTip { get; set; }
        public string TIN { get; set; }
        public string InvoiceNumber { get; set; }
        public string FinalAmmountStr { get; set; }
        public int? Source { get; set; }
        public bool IsRealTimeReconcilable { get; set; }

        public bool BankMovementConciliated { get; set; }
        public bool TransactionCanceled { get; set; }
        public string UUID { get; set; }

        /// <summary>
        /// True as soon as the ignored list holds any external id. With the default empty sequence
        /// it is false, and assigning null to the list makes this getter throw
        /// ArgumentNullException from Any.
        /// </summary>
        public bool IsReconciled
        {
            get { return ConciliatedWithBankMovementsExternalIds.Any(); }
        }

        [Ignore]
        public PerDiemExpense PerDiem { get; set; }

        /// <summary>
        /// Starts as an empty sequence rather than null, so IsReconciled can be read on a fresh
        /// instance.
        /// </summary>
        [Ignore]
        public IEnumerable<string> ConciliatedWithBankMovementsExternalIds { get; set; } = Enumerable.Empty<string>();
    }

    public class PerDiemExpense : IDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int RepositoryId { get; set; }

        public string ExpenseExternalId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int PolicyDestinationId { get; set; }

        /// <summary>
        /// Not persisted; items are stored as PerDiemItem rows sharing ExpenseExternalId.
        /// </summary>
        [Ignore]
        public IEnumerable<PerDiemItem> Items { get; set; } = new List<PerDiemItem>();
    }

    public class PerDiemItem : IDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int RepositoryId { get; set; }
        public string ExpenseExternalId { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public int PerDiemItemId { get; set; }
    }

    /// <summary>
    /// Each row holds one expense and one bank movement, so an expense reconciled with two
    /// movements needs two rows under the same IdProfile.
    /// </summary>
    public class ExpenseBankMovements : IDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public int IdProfile { get; set; }
        public string ExpenseExternalId { get; set; }
        public string BankMovementExternalId { get; set; }
    }
}
