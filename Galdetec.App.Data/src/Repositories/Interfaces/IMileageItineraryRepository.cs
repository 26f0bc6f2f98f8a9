/*
 * Mileage itinerary repository that adds deletion by a string external id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IMileageItineraryRepository : IRepository<DTO.MileageItinerary, MileageItinerary>
    {
        void DeleteByExternalId(string externalId);
    }
}
