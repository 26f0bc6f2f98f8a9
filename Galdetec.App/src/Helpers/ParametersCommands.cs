/*
 * Parameter key strings. Each value matches its constant name except BankMovementExternalId, whose
 * value is CardTransactionExternalId.
 */
namespace Galdetec.App.Helpers
{
    public static class ParametersCommands
    {
        public const string ReportId = "ReportId";
        public const string ReportComment = "ReportComment";
        public const string ReportOperation = "ReportOperation";
        public const string ExpenseId = "ExpenseId";
        public const string AdvanceId = "AdvanceId";
        public const string Uri = "Uri";
        public const string BankMovementExternalId = "CardTransactionExternalId";
    }
}
