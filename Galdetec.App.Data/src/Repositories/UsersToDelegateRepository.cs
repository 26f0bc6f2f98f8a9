/*
 * Repository for users that can be delegated to, with one delete for a user within a profile.
 */
using System;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;

namespace Galdetec.App.Data.Repositories
{
	public class UsersToDelegateRepository : Repository<Galdetec.App.DTO.UserToDelegate, Galdetec.App.Data.Entities.UserToDelegate>, IUsersToDelegateRepository
	{
	   public UsersToDelegateRepository(IDatabase context) : base(context)
      {
      }

		public void Delete(int profileId,  int userId)
		{
			lock (Locker.Object)
			{
				// Both values must match; the same user under another profile is kept, and no
				// match deletes nothing.
				_table.Delete(d => d.ProfileId == profileId && d.UserId == userId);
			}
		}
	}
}
