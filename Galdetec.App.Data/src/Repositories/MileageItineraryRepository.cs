/*
 * Plain repository for mileage itinerary rows, with one delete that finds them through their
 * mileage's external id.
 */
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;
using System;

namespace Galdetec.App.Data.Repositories
{
	public class MileageItineraryRepository : Repository<Galdetec.App.DTO.MileageItinerary, Galdetec.App.Data.Entities.MileageItinerary>, IMileageItineraryRepository
	{
		public MileageItineraryRepository(IDatabase context) : base(context)
		{
		}

		public void DeleteByExternalId(string externalId)
		{
			lock (Locker.Object)
			{
				// Removes every itinerary row with that MileageExternalId, with no profile filter;
				// no match deletes nothing.
				_table.Delete(c => c.MileageExternalId == externalId);
			}
		}
	}
}
