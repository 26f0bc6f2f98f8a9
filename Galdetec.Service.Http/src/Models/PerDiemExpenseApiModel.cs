/*
 * Models for per diem expenses: PostPerDiemExpenseApiModel is the request body,
 * PutPerDiemExpenseApiModel adds an ExternalId, PerDiemExpenseApiModel is the PerDiem part of
 * ExpenseApiModel, and ReconciliationValuesResponseApiModel carries optional reconciled date,
 * amount and currency.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.Service.Http.Models
{
    public class PostPerDiemExpenseApiModel
    {
        public string Reason { get; set; }

        public int PerDiemPolicyDestinationId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public int? CategoryId { get; set; }

        public int CurrencyId { get; set; }

        public int? ReportId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Not initialized, unlike PerDiemExpenseApiModel.Items, so it is null unless supplied.
        /// </summary>
        public IEnumerable<PerDiemItemApiModel> ExpensePerDiemItems { get; set; }

        public IEnumerable<DynamicFieldValueApiModel> DynamicFieldValues { get; set; }

        public IEnumerable<AttachedImageApiModel> AttachedImages { get; set; }
    }

    public class PutPerDiemExpenseApiModel : PostPerDiemExpenseApiModel
    {
        public string ExternalId { get; set; }
    }

    public class PerDiemExpenseApiModel
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public int PolicyDestinationId { get; set; }

        /// <summary>
        /// Starts as an empty list so a new instance has no items rather than null.
        /// </summary>
        public IEnumerable<PerDiemItemApiModel> Items { get; set; } = new List<PerDiemItemApiModel>();
    }

    public class PerDiemItemApiModel
    {
        public DateTime Date { get; set; }

        public decimal Amount { get; set; }

        public int PerDiemItemId { get; set; }
    }

    /// <summary>
    /// Every member is nullable, so each value may be absent independently of the others.
    /// </summary>
    public class ReconciliationValuesResponseApiModel
    {
        public DateTime? Date { get; set; }

        public decimal? Amount { get; set; }

        public int? CurrencyId { get; set; }
    }
}
