/*
 * Codes workflow types; Expense and Filter share Report's value 1, and 3 and 4 are unused.
 */
using System;
namespace Galdetec.App.DTO.Enum
{
    public enum WorkflowTypeEnum
    {
        Report = 1,
        Advance = 2,
        Expense = Report,
        Filter = Report,
        Dynamic = 5,
    }
}
