using System;
using System.Collections.Generic;
using Galdetec.App.DTO.Enum;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The Expense to API model.
    /// </summary>
    public class ServiceExpenseApiModel
    {
        /// <summary>
        /// Gets or sets the currency id.
        /// </summary>
        public int? CurrencyId { get; set; }

        /// <summary>
        /// Gets or sets the payment type id.
        /// </summary>
        public int? PaymentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        public int? CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the Ammount.
        /// </summary>
        public decimal? Ammount { get; set; }

        /// <summary>
        /// Gets or sets the Provider.
        /// </summary>
        public string Provider { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Gets or sets the external id.
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the id table project.
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the report id.
        /// </summary>
        public int? ReportId { get; set; }

        /// <summary>
        /// Gets or sets the detail of the expense.
        /// </summary>
        public IEnumerable<DynamicFieldValueApiModel> DynamicFieldValues { get; set; }

        /// <summary>
        /// Gets or sets the custom vat rate amounts.
        /// </summary>
        public IEnumerable<CustomVATRateAmountApiModel> CustomVATRateAmounts { get; set; }

        /// <summary>
        /// Gets or sets the images of the expense.
        /// </summary>
        public IEnumerable<AttachedImageApiModel> AttachedImages { get; set; }

        /// <summary>
        /// Gets or sets the conciliated bank movements id.
        /// </summary>
        public IEnumerable<string> ConciliatedBankMovements { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is VAT exempt.
        /// </summary>
        public bool? VATExempt { get; set; }

        /// <summary>
        /// Gets or sets the VAT exempt amount.
        /// </summary>
        public decimal? VATExemptAmount { get; set; }

        /// <summary>
        /// TIN and InvoiceNumber are sent together with the VAT data above.
        /// </summary>
        public string TIN { get; set; }

        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Gets or sets the state of the expense.
        /// </summary>
        public ExpenseStateEnum State { get; set; }
    }

    /// <summary>
    /// Body for updating an existing expense.
    /// </summary>
    public class PutExpenseApiModel : ServiceExpenseApiModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether it is validating.
        /// </summary>
        public bool IsValidating { get; set; }
    }

    /// <summary>
    /// Body for creating a manual expense; RepositoryId is sent with it.
    /// </summary>
    public class PostManualExpenseApiModel : ServiceExpenseApiModel
    {
        /// <summary>
        /// Gets or sets the repository id.
        /// </summary>
        public string RepositoryId { get; set; }
    }

    /// <summary>
    /// Body for creating an expense together with a receipt image to reconcile against.
    /// </summary>
    public class PostManualReconciliationExpenseApiModel : ServiceExpenseApiModel
    {
        public ImageToReconcileApiModel ImageToReconcile { get; set; }
    }

    /// <summary>
    /// Image sent as Base64 text. Format names the encoding, and Seed is sent alongside.
    /// </summary>
    public class ImageToReconcileApiModel
    {
        public string Seed { get; set; }

        public string Base64 { get; set; }

        public string Format { get; set; }
    }

    /// <summary>
    /// The Expense AP response model.
    /// </summary>
    public class PostExpenseResponseApiModel
    {
        /// <summary>
        /// Gets or sets the external id.
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the ReportResponse.
        /// </summary>
        public ReportRuleResponseApiModel ReportRuleResponse { get; set; }

        /// <summary>
        /// Gets or sets the new favourite values
        /// </summary>
        public IEnumerable<FavouriteValueApiModel> NewFavouriteValues { get; set; }

        /// <summary>
        /// Gets or sets reconciliation values response api model
        /// </summary>
        public ReconciliationValuesResponseApiModel ReconciliationValuesResponse { get; set; }
    }

    /// <summary>
    /// Field default the server returns after saving an expense, keyed by dynamic field id.
    /// </summary>
    public class FavouriteValueApiModel
    {
        public int DynamicFieldId { get; set; }

        public string DefaultValue { get; set; }
    }

    /// <summary>
    /// Mileage save response. It adds the provider, amount and currency the server returns.
    /// </summary>
    public class PostMileageExpenseResponseApiModel : PostExpenseResponseApiModel
    {
        public string Provider { get; set; }

        /// <summary>
        /// Ammount is the number and AmmountStr its formatted text.
        /// </summary>
        public decimal? Ammount { get; set; }

        public string AmmountStr { get; set; }

        public int? CurrencyId { get; set; }
    }

    /// <summary>
    /// Tells whether a report rule added the expense to report ReportId.
    /// </summary>
    public class ReportRuleResponseApiModel
    {
        public int ReportId { get; set; }

        public bool Added { get; set; }
    }
}
