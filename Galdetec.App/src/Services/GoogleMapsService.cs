/*
 * Wraps two Google Maps web APIs: place autocomplete, which is turned into a list of address
 * strings, and directions, which returns the first route through an ordered list of places. Both
 * public methods build a request URL from format strings given to the constructor and send it
 * through GetData. They throw an exception carrying the API status when that status is not
 * accepted. GetData shares one lazily created HttpClient per service instance, limits each request
 * to two minutes and deserializes the JSON body into the requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Galdetec.App.DTO;
using Galdetec.App.Services.Interfaces;
using Newtonsoft.Json;
using System.Globalization;

namespace Galdetec.App.Services
{
    public class GoogleMapsService : IGoogleMapsService
    {
        private HttpClient _httpClientInstance;
        private readonly string _apiKey;
        private readonly string _googleAutocompleteApiPath;
        private readonly string _googleDirectionsApiPath;
        private const int MIN_LOCATIONS = 2;
        /// <summary>
        /// The client is created on first use and then reused for every request this instance
        /// makes.
        /// </summary>
        private HttpClient HttpClientInstance => _httpClientInstance ?? (_httpClientInstance = new HttpClient());
        /// <summary>
        /// ZERO_RESULTS is accepted for predictions, so a search with no matches returns an empty
        /// list instead of throwing.
        /// </summary>
        private readonly List<string> PredictionAllowedStatus = new List<string>
        {
            "OK",
            "ZERO_RESULTS"
        };
        private readonly string RouteAllowedStatus = "OK";

        public GoogleMapsService(string apiKey, string googleAutocompleteApiPath, string googleDirectionsApiPath)
        {
            this._apiKey = apiKey;
            this._googleAutocompleteApiPath = googleAutocompleteApiPath;
            this._googleDirectionsApiPath = googleDirectionsApiPath;
        }

        public async Task<List<AddressInfo>> GetPlacesPredictionsAsync(string text, string token)
        {
            var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var addresses = new List<AddressInfo>();
            // The autocomplete format string receives the API key, the URL-encoded search text,
            // the two-letter UI language and the session token, as arguments 0 to 3.
            string requestUrl = string.Format(_googleAutocompleteApiPath, _apiKey, WebUtility.UrlEncode(text), language, token);
            var placesLocationPredictions = await GetData<PlacesLocationPredictions>(requestUrl);

            if (PredictionAllowedStatus.Contains(placesLocationPredictions.Status))
            {
                if (placesLocationPredictions.Predictions.Any())
                {
                    foreach (var prediction in placesLocationPredictions.Predictions)
                    {
                        addresses.Add(new AddressInfo
                        {
                            Address = prediction.Description
                        });
                    }
                }
            }
            else
            {
                throw new Exception(placesLocationPredictions.Status);
            }
            
            return addresses;
        }

        public async Task<GoogleRoute> GetRoute(List<string> places)
        {
            string waypoints = string.Empty;

            // Waypoints are added only for three or more places. For example, ["A","B","C","D"]
            // keeps "B" and "C", which are joined as "B|C" and escaped to "&waypoints=B%7CC".
            if(places != null && places.Count > MIN_LOCATIONS)
            {
                var intermediateStops = new List<string>(places);
                // The origin and destination are removed by position, so repeated places keep
                // their order.
                intermediateStops.RemoveAt(0);
                intermediateStops.RemoveAt(intermediateStops.Count - 1);
                waypoints = $"&waypoints={Uri.EscapeDataString(string.Join("|", intermediateStops))}";
            }

            // The directions format string receives the escaped first place as origin, the escaped
            // last place as destination, the waypoints fragment (empty for two places) and the API
            // key.
            string requestUrl = string.Format(_googleDirectionsApiPath, Uri.EscapeDataString(places.First()), Uri.EscapeDataString(places.Last()), waypoints, _apiKey);
            var directions = await GetData<Direction>(requestUrl);
            if (directions.Status == RouteAllowedStatus)
            {
                return directions.Routes.First();
            }
            else
            {
                throw new Exception(directions.Status);
            }
        }

        private async Task<T> GetData<T>(string requestUrl)
        {
            T data = default(T);

            // The token cancels the request after two minutes. A cancelled request surfaces as a
            // cancellation exception from SendAsync, not as a null result.
            var cancelationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(2));
            var cancelationToken = cancelationTokenSource.Token;

            using (var request = new HttpRequestMessage(HttpMethod.Get, requestUrl))
            {
                using (var message = await HttpClientInstance.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancelationToken).ConfigureAwait(false))
                {
                    // A non-success HTTP status leaves data at its default value, which is null
                    // for reference types.
                    if (message.IsSuccessStatusCode)
                    {
                        var stringResult = await message.Content.ReadAsStringAsync().ConfigureAwait(false);

                        data = await Task.Run(() => JsonConvert.DeserializeObject<T>(stringResult)).ConfigureAwait(false);
                    }
                }
            }

            return data;
        }
    }
}
