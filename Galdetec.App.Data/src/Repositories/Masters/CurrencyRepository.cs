/*
 * Keeps currencies in the one-way synchronizable base repository and adds a usage counter per
 * profile.
 */
using Galdetec.App.Core;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.DTO;
using Galdetec.App.Data.Entities;
using System.Linq;
using System;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Helpers;

namespace Galdetec.App.Data.Repositories.Masters
{
	public class CurrencyRepository : BaseOneWaySynchronizableRepository<Galdetec.App.DTO.Currency, Galdetec.App.Data.Entities.Currency>, ICurrencyRepository
	{
		public CurrencyRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler) : base(context ,secureManager, timeHandler)
		{
		}

		public void IncreaseHit(string text, int? extraId = null)
		{
			lock (Locker.Object)
			{
				Int32 profileId = GetProfileId();
				// Takes the first currency of the current profile whose Name equals text exactly;
				// if none exists nothing changes, otherwise Hits rises by one, for example 7 to 8,
				// under the lock.
				Entities.Currency currency  = _table.FirstOrDefault(x => x.IdProfile == profileId && x.Name == text);
				if (currency != null)
				{
					currency.Hits = currency.Hits + 1;
					_context.Update(currency);
				}
			}
		}
	}
}
