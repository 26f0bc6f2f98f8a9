/*
 * Codes the entity kinds that a dynamic field attaches to, with zero left unnamed.
 */
using System.Net.Http;
namespace Galdetec.App.DTO
{
    public enum DynamicFieldEntityTypeEnum
    {
        Expense = 1,
        Report = 2,
        Advance = 6
    }
}
