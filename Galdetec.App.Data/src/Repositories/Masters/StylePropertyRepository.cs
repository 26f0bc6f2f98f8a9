/*
 * Repository for style properties that keeps the inherited one-way synchronizable storage. It
 * overrides both Map directions so that conversion between entity and DTO goes through
 * ProfileMapper.
 */
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Mapper;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories.Masters
{
    public class StylePropertyRepository : BaseOneWaySynchronizableRepository<DTO.StyleProperty, Entities.StyleProperty>,
        IStylePropertyRepository
    {
        public StylePropertyRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }

        /// <summary>
        /// Replaces the base class's entity-to-DTO conversion for this type.
        /// </summary>
        protected override DTO.StyleProperty Map(Entities.StyleProperty entity)
        {
            return ProfileMapper.StylePropertyEntityToDTO(entity);
        }

        /// <summary>
        /// The reverse direction. A field added to either type needs handling in both ProfileMapper
        /// methods to survive a round trip.
        /// </summary>
        protected override Entities.StyleProperty Map(DTO.StyleProperty dto)
        {
            return ProfileMapper.StylePropertyDTOToEntity(dto);
        }
    }
}
