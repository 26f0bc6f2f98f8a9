/*
 * Repository for impersonated users with no members of its own; the alias binds ImpersonatedUser
 * to the entity type, so the DTO side is written DTO.ImpersonatedUser, and writes are stamped
 * Synchronized with the active user by the one-way base.
 */
using System.Linq.Expressions;
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using ImpersonatedUser = Galdetec.App.Data.Entities.ImpersonatedUser;

namespace Galdetec.App.Data.Repositories
{
    public class ImpersonatedUserRepository : BaseOneWaySynchronizableRepository<DTO.ImpersonatedUser, ImpersonatedUser>, IImpersonatedUserRepository
    {
        public ImpersonatedUserRepository(IDatabase context,
                                  ISecureManager secureManager, ITimeHandler timeHandler) :
                                  base(context, secureManager, timeHandler)
        { }
    }
}
