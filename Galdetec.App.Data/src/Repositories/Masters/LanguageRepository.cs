/*
 * Repository for language records that adds no members of its own: the storage, querying and
 * synchronization it offers are inherited from BaseOneWaySynchronizableRepository, typed with the
 * Language DTO and entity.
 */
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Mapper;
using Galdetec.App.Data.Repositories.Interfaces;
using System.Linq.Expressions;
using Galdetec.App.DTO;

// ReSharper disable once CheckNamespace
namespace Galdetec.App.Data.Repositories.Masters
{
    public class LanguageRepository : BaseOneWaySynchronizableRepository<DTO.Language, Entities.Language>, ILanguageRepository
    {
        /// <summary>
        /// Hands the database, secure manager and time handler to the base constructor unchanged.
        /// </summary>
        public LanguageRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }
    }
}
