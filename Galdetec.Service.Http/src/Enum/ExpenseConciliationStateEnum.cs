/*
 * Expense conciliation states numbered one to four; zero names none of them.
 */
namespace Galdetec.Service.Http.Enum
{
    public enum ExpenseConciliationStateEnum
    {
        PendingConciliation = 1,
        ValidatingConciliation = 2,
        OKConciliation = 3,
        WarningConciliation = 4
    }
}
