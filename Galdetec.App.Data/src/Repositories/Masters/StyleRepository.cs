/*
 * Repository for styles with no members of its own; storage, querying and synchronization are
 * inherited from BaseOneWaySynchronizableRepository.
 */
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

using System.Linq.Expressions;

namespace Galdetec.App.Data.Repositories.Masters
{
    public class StyleRepository : BaseOneWaySynchronizableRepository<DTO.Style, Entities.Style>, IStyleRepository
    {
        /// <summary>
        /// Forwards the database, secure manager and time handler to the base constructor
        /// unchanged.
        /// </summary>
        public StyleRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }
    }
}
