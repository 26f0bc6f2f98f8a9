using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.DTO;

namespace Galdetec.App.Services.Interfaces
{
    /// <summary>
    /// Place suggestions and driving routes for mileage expenses.
    /// </summary>
    public interface IGoogleMapsService
    {
        Task<List<AddressInfo>> GetPlacesPredictionsAsync(string text, string token);

        /// <summary>
        /// Route from the first place to the last, through the places between.
        /// </summary>
        Task<GoogleRoute> GetRoute(List<string> places);
    }
}
