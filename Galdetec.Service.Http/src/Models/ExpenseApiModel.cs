using System.Collections.Generic;
using Galdetec.App.DTO.Enum;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// Full expense detail, extending the summary used in expense lists. It adds currencies,
    /// reconciliation state, per diem and invoice data.
    /// </summary>
    public class ExpenseApiModel : SummarizedExpenseApiModel
    {
        /// <summary>
        /// Gets or sets the origin ammount of the expense.
        /// </summary>
        public decimal? OriginAmmount { get; set; }

        /// <summary>
        /// Gets or sets the id of the currency of the expense.
        /// </summary>
        public int? CurrencyId { get; set; }

        /// <summary>
        /// Gets or sets the id of the origin currency of the expense.
        /// </summary>
        public int? OriginCurrencyId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is bankinter conciliation.
        /// </summary>
        public bool IsBankinterConciliation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this need receipt to conciliate with bank.
        /// </summary>
        public bool NeedReceipt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the expense is justificant from dynamic category.
        /// </summary>
        public bool IsJustificant { get; set; }

        /// <summary>
        /// Gets or sets the justificant external id.
        /// </summary>
        public string JustificantExternalId { get; set; }

        /// <summary>
        /// Gets or sets the image path.
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether has an associated tip.
        /// </summary>
        public bool HasAssociatedTip { get; set; }

        /// <summary>
        /// Gets or sets the TIN.
        /// </summary>
        public string TIN { get; set; }

        /// <summary>
        /// Gets or sets the Invoice Number.
        /// </summary>
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Gets or sets the final ammount format string.
        /// </summary>
        public string FinalAmmountStr { get; set; }

        /// <summary>
        /// Gets or sets the expense source.
        /// </summary>
        public ExpenseSourceEnum? Source { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is a real time reconcilable expense.
        /// </summary>
        public bool IsRealTimeReconcilable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the expense have a bank movement conciliated.
        /// </summary>
        public bool BankMovementConciliated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the transaction has been canceled.
        /// </summary>
        public bool TransactionCanceled { get; set; }

        /// <summary>
        /// Gets or sets the UUID for account information integrations.
        /// </summary>
        public string UUID { get; set; }

        /// <summary>
        /// Gets or sets the per diem.
        /// </summary>
        public PerDiemExpenseApiModel PerDiem { get; set; }

        /// <summary>
        /// Gets or sets the conciliated movements ExternalIds
        /// </summary>
        public IEnumerable<string> ConciliatedWithBankMovementsExternalIds { get; set; }
    }
}
