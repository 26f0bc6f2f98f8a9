/*
 * Codes two reconciliation modes, 1 and 2, leaving zero unnamed.
 */
namespace Galdetec.App.DTO.Enum
{
    public enum ConciliationModeEnum
    {
        ConventionalReconciliation = 1,
        RealTimeReconciliation = 2
    }
}
