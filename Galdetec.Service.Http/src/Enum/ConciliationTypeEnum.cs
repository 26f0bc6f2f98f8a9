/*
 * Two conciliation kinds; with no zero member, a default-initialized value matches neither.
 */
namespace Galdetec.Service.Http.Enum
{
    public enum ConciliationTypeEnum
    {
        Conventional = 1,
        RealTime = 2
    }
}
