/*
 * Repository contract pairing DTO.Workflow with the Workflow entity.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IWorkflowRepository : IRepository<DTO.Workflow, Workflow>
    {
    }
}
