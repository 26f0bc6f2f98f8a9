/*
 * Declares looking up a workflow for the active profile and adding a workflow taken from an
 * approved report.
 */
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IWorkflowManager
    {
        Workflow GetWorkflow(int? workflowId);
        void InsertWorkflowFromApprovedReport(int? workflowId, string workflowName);
    }
}
