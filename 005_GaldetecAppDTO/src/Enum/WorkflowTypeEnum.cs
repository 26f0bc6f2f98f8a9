using System;
namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// Matches Workflow.Type; 0 is not a valid type.
    /// </summary>
    public enum WorkflowTypeEnum
    {
        Report = 1,
        Advance = 2,
        Expense = 3,
        Filter = 4,
        Dynamic = 5,
    }
}
