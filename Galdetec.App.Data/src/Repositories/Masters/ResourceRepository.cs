/*
 * Repository for resources with no members of its own; everything it offers comes from
 * BaseOneWaySynchronizableRepository.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories.Masters
{
    public class ResourceRepository : BaseOneWaySynchronizableRepository<DTO.Resource, Entities.Resource>,
        IResourceRepository
    {
        /// <summary>
        /// Passes its three dependencies on to the base constructor unchanged.
        /// </summary>
        public ResourceRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }
    }
}
