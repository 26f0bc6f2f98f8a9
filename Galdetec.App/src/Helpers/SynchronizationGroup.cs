/*
 * Five lower-case labels naming synchronization groups; unlike the other constant classes here,
 * each value differs in case from its member name.
 */
namespace Galdetec.App.Helpers
{
    public class SynchronizationGroup
    {
        #region Constants

        public const string Report = "report";
        public const string Expense = "expense";
        public const string Master = "master";
        public const string Notification = "notification";
        public const string Advance = "advance";
        #endregion
    }
}
