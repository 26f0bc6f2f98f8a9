/*
 * Profile repository on the one-way synchronizable base that overrides both Map methods to use
 * ProfileMapper. The entity-to-DTO direction also receives the delegate repository passed in at
 * construction.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.DTO;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Data.Mapper;

namespace Galdetec.App.Data.Repositories
{
	public class ProfileRepository : BaseOneWaySynchronizableRepository<Galdetec.App.DTO.Profile, Galdetec.App.Data.Entities.Profile>, IProfileRepository
	{
		/// <summary>
		/// Passed to ProfileMapper only when an entity becomes a DTO; the reverse mapping does not
		/// use it.
		/// </summary>
		private readonly IUsersToDelegateRepository _usersToDelegateRepository;

		public ProfileRepository(IDatabase context, ISecureManager secureManager, IUsersToDelegateRepository usersToDelegateRepository, ITimeHandler timeHandler) : base(context, secureManager, timeHandler)
		{
			_usersToDelegateRepository = usersToDelegateRepository;
		}

		protected override Galdetec.App.DTO.Profile Map(Galdetec.App.Data.Entities.Profile entity)
		{
			// Hands ProfileMapper the delegate repository along with the entity.
			return ProfileMapper.ProfileEntityToDTO(entity, _usersToDelegateRepository);
		}

		protected override Galdetec.App.Data.Entities.Profile Map(Galdetec.App.DTO.Profile dto)
		{
			return ProfileMapper.ProfileDTOToEntity(dto);
		}
	}
}
