/*
 * Repository for the nested custom field items to show, with one delete scoped to a root field and
 * a profile.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Data.Repositories
{
	public class NestedCustomFieldItemToShowRepository : Repository<Galdetec.App.DTO.NestedCustomFieldItemToShow, Galdetec.App.Data.Entities.NestedCustomFieldItemToShow>, INestedCustomFieldItemToShowRepository
	{
		public NestedCustomFieldItemToShowRepository(IDatabase context) : base(context)
		{
		}

		public void DeleteByNestedCustomFieldId(int rootCustomFieldId, int profileId)
		{
			lock (Locker.Object)
			{
				// The parameter is compared with RootCustomFieldId, and only rows of the given
				// profile are removed.
				_table.Delete(i => i.RootCustomFieldId == rootCustomFieldId && i.ProfileId == profileId);
			}
		}
	}
}
