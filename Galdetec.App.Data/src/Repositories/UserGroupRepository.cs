/*
 * Repository for user group rows, with a delete scoped to a group and a profile, and Map overrides
 * that use ProfileMapper.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;
using DTO = Galdetec.App.DTO;
using Entity = Galdetec.App.Data.Entities;
using Galdetec.App.Data.Mapper;

namespace Galdetec.App.Data.Repositories
{
	public class UserGroupRepository : Repository<Galdetec.App.DTO.UserGroup, Galdetec.App.Data.Entities.UserGroup>,IUserGroupRepository
	{
		public UserGroupRepository(IDatabase context) : base(context)
		{
		}

		public void DeleteBy(int groupId, int profileId)
		{
			lock (Locker.Object)
			{
				// Both values must match, so the group's rows under other profiles stay.
				_table.Delete(i => i.GroupId == groupId && i.ProfileId == profileId);
			}
		}

		/// <summary>
		/// Both directions go through ProfileMapper instead of the base's mapping.
		/// </summary>
		protected override DTO.UserGroup Map(Entity.UserGroup entity)
		{
			return ProfileMapper.UserGroupEntityToDTO(entity);
		}
		protected override Entity.UserGroup Map(DTO.UserGroup dto)
		{
			return ProfileMapper.UserGroupDTOToEntity(dto);
		}
	}
}
