/*
 * HTTP-layer report models: the full report with its expenses, mileages, liquidations and dynamic
 * fields, and request and response shapes for creating, updating and sending a report. The request
 * and response shapes name a report by an int ExternalId, and the full model also has a Guid. All
 * of them are plain property holders whose collections start out null, so callers null-check
 * before they enumerate.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.DTO.Enum;

namespace Galdetec.Service.Http.Models
{
    public class ReportApiModel : BaseApiModel
    {
        public Guid Guid { get; set; }

        public int RepositoryId { get; set; }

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

        public int? WorkflowId { get; set; }

        public int? RuleId { get; set; }

        public DateTime? StartPeriod { get; set; }

        public DateTime? EndPeriod { get; set; }

        public bool CreateFastReport { get; set; }

        public string Seed { get; set; }

        public bool HasAlerts { get; set; }

        /// <summary>
        /// Nullable, so a report with no recover state is kept apart from every enum value.
        /// </summary>
        public ReportRecoverStateEnum? RecoverState { get; set; }

        public DateTime? RecoveredDate { get; set; }

        public string LiquidationResult { get; set; }
        
        public string WorkflowName { get; set; }

        public IEnumerable<DynamicFieldValueApiModel> DynamicFieldValues { get; set; }

        public IEnumerable<ReportLiquidationApiModel> ReportLiquidations { get; set; }

        /// <summary>
        /// Expense references are strings here, the same type as the ExternalId of expense models
        /// such as SummarizedExpenseApiModel.
        /// </summary>
        public IEnumerable<string> ExpensesToAdd { get; set; }

        public IEnumerable<string> ExpensesToRemove { get; set; }

        public IEnumerable<ExpenseApiModel> Expense { get; set; }

        public IEnumerable<MileageApiModel> MileageExpense { get; set; }


    }

    public class PostReportDynamicFieldsApiModel
    {
        public string Name { get; set; }

        public int? WorkflowId { get; set; }

        public int? RuleId { get; set; }

        public int RepositoryId { get; set; }

        public IEnumerable<DynamicFieldValueApiModel> DynamicFieldValues { get; set; }
    }

    /// <summary>
    /// Response to posting a report, extending BaseApiResponseApiModel with lists of expenses that
    /// were added, not added, and not added because of a rule.
    /// </summary>
    public class PostReportReponseApiModel : BaseApiResponseApiModel
    {
        /// <summary>
        /// Starts as true, the only member in this file with a non-default initial value, so it
        /// stays true unless the producer clears it.
        /// </summary>
        public bool CanUpdateInRecoveredReport { get; set; } = true;
        public string ReportName { get; set; }
        public int ExternalId { get; set; }
        public string AmmountStr { get; set; }
        public List<string> ExpensesAdded { get; set; }
        public List<string> ExpensesNotAdded { get; set; }
        public List<string> ExpensesNotAddedByRule { get; set; }
        public ReportStateEnum ReportGaldetecState { get; set; }
    }

    /// <summary>
    /// Update request that carries only additions, and unlike ReportApiModel it has no
    /// ExpensesToRemove list.
    /// </summary>
    public class PutReportApiModel
    {
        public int ExternalId { get; set; }

        public string Name { get; set; }

        public int? WorkflowId { get; set; }

        public int? RuleId { get; set; }

        public IEnumerable<string> ExpensesToAdd { get; set; }
    }

    /// <summary>
    /// Send request; Cc is an IList, so the order of recipients is kept, and the electronic
    /// signature image travels as a string.
    /// </summary>
    public class PutSendReportApiModel
    {
        public int ExternalId { get; set; }

        public string Comments { get; set; }

        public IList<string> Cc { get; set; }

        public string Language { get; set; }

        public string ElectronicSignatureImage { get; set; }
    }

    /// <summary>
    /// Adds nothing to DynamicFieldApiModel and only gives report dynamic fields their own type
    /// name.
    /// </summary>
    public class ReportDynamicFieldApiModel : DynamicFieldApiModel
    {
    }

    public class ReportRuleApiModel : BaseApiModel
    {
        public int Id { get; set; }
        public string RuleName { get; set; }
    }
}
