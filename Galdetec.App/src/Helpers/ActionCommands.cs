/*
 * String constants for action commands. Most values equal their constant names, but the two
 * BankMovement constants hold CardTransaction text, so comparisons must use the values, not the
 * names.
 */
namespace Galdetec.App.Helpers
{
    public static class ActionCommands
    {
        public const string Report = "Report";
        public const string ReportToReview = "ReportToReview";
        public const string ReportApproved = "ReportApproved";
        public const string Expense = "Expense";
        public const string Mileage = "Mileage";
        public const string AdvanceApproved = "AdvanceApproved";
        public const string AdvanceRejected = "AdvanceRejected";
        public const string Oauth = "Oauth";
        public const string BankMovementReceivedMatch = "CardTransactionReceivedMatch";
        public const string BankMovementReceivedNotMatch = "CardTransactionReceivedNotMatch";
    }
}
