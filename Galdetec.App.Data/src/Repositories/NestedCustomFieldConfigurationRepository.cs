/*
 * Repository for nested custom field root configurations, with one delete scoped to a field and a
 * profile.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Data.Repositories
{
	public class NestedCustomFieldConfigurationRepository : Repository<Galdetec.App.DTO.NestedCustomFieldRootConfiguration, Galdetec.App.Data.Entities.NestedCustomFieldRootConfiguration>, INestedCustomFieldConfigurationRepository
	{
		public NestedCustomFieldConfigurationRepository(IDatabase context) : base(context)
		{
		}

		public void DeleteByNestedCustomFieldId(int nestedCustomFieldId, int profileId)
		{
			lock (Locker.Object)
			{
				// Both conditions must hold, so the same field id under another profile keeps its
				// configuration; this entity uses ProfileId rather than IdProfile.
				_table.Delete(i => i.NestedCustomFieldId == nestedCustomFieldId && i.ProfileId == profileId);
			}
		}
	}
}
