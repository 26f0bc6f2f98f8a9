/*
 * Repository for advice elements that overrides both Map directions to convert through
 * ProfileMapper and can clear every element of a profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Mapper;
using Galdetec.App.Data.Repositories.Interfaces;
using Entity = Galdetec.App.Data.Entities;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class AdviceElementsRepository : Repository<AdviceElement, Entity.AdviceElement>, IAdviceElementsRepository
    {
        public AdviceElementsRepository(IDatabase context) : base(context)
        {
        }

        /// <summary>
        /// Deletes all elements whose ProfileId matches, under the shared lock; a profile with no
        /// elements leaves the table unchanged.
        /// </summary>
        public void DeleteByProfileId(int profileId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.ProfileId == profileId);
            }
        }

        /// <summary>
        /// Both Map overrides delegate to ProfileMapper, so a change to how a field converts
        /// belongs in its paired entity-to-DTO and DTO-to-entity methods.
        /// </summary>
        protected override DTO.AdviceElement Map(Entity.AdviceElement entity)
        {
            return ProfileMapper.AdviceElementEntityToDTO(entity);
        }

        protected override Entity.AdviceElement Map(DTO.AdviceElement dto)
        {
            return ProfileMapper.AdviceElementDTOToEntity(dto);
        }
    }
}
