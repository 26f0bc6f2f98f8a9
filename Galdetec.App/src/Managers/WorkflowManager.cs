/*
 * Looks up workflows that belong to the active profile. For a workflow id from an approved report
 * that the profile does not have yet, it adds a local record marked as removed.
 */
using System.Linq;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.Managers
{
    public class WorkflowManager : IWorkflowManager
    {
        private readonly IProfileManager _profileManager;
        private readonly IWorkflowRepository _worflowRepository;

        public WorkflowManager(IProfileManager profileManager,
                               IWorkflowRepository worflowRepository)
        {
            _profileManager = profileManager;
            _worflowRepository = worflowRepository;
        }

        public Workflow GetWorkflow(int? workflowId)
        {
            var profileId = _profileManager.GetActiveUserId();

            // A null workflowId is matched as id 0, so the lookup only finds a workflow stored
            // with id 0.
            var workflow = _worflowRepository.FirstOrDefault(x => x.IdProfile == profileId && x.Id == (workflowId ?? 0));

            return workflow;
        }

        public void InsertWorkflowFromApprovedReport(int? workflowId, string workflowName)
        {
            if (!workflowId.HasValue)
			{
                return;
            }

            var workflow = GetWorkflow(workflowId);
            if (workflow is null)
            {
                var profileId = _profileManager.GetActiveUserId();
                // The inserted record keeps the given id and name, is flagged IsRemoved and is
                // typed as a report workflow. Later GetWorkflow calls for that id find it, so it
                // is not inserted twice.
                var workflowProfile = new Workflow
                {
                    IdProfile = profileId,
                    Name = workflowName,
                    Id = workflowId.Value,
                    IsRemoved = true,
                    Type = WorkflowTypeEnum.Report
                };

                _worflowRepository.Add(workflowProfile);
            }


        }

    }
}
