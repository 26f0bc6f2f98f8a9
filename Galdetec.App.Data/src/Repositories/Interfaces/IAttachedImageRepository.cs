/*
 * Attached image repository that deletes by entity id together with an integer entity type.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
	public interface IAttachedImageRepository : IRepository<DTO.AttachedImage, AttachedImage>
	{
		void DeleteByEntityId(int entityId, int entityType);
	}
}
