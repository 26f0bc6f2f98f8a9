/*
 * Repository for advance dynamic field rows with no members of its own; its add and update hooks
 * come from the one-way base, which stamps each row with the active user and a Synchronized state.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class AdvanceDynamicFieldRepository : BaseOneWaySynchronizableRepository<AdvanceDynamicField, Data.Entities.AdvanceDynamicField>, IAdvanceDynamicFieldRepository
    {
        public AdvanceDynamicFieldRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler) : base(context, secureManager, timeHandler)
        { }
    }
}
