/*
 * Fetches the custom VAT rates for one language from the masters API and maps each returned rate
 * into the caller's type T.
 */
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.Service.Http.Interfaces;
using Galdetec.Service.Http.Models;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Galdetec.Service.Http
{
    /// <summary>
    /// This service derives from GaldetecHttpService directly, not from BaseService. Its calls get
    /// no token renewal, retry or forced logout.
    /// </summary>
    public class CustomVATService : GaldetecHttpService, ICustomVATService
    {
        private readonly IMapper _mapper;
        /// <summary>
        /// Unlike AdvanceService, this constructor takes no identity server service or token
        /// expiration handler, because the base class needs only the connection, key and device
        /// settings.
        /// </summary>
        public CustomVATService(string baseUrl, string[] publicKeys, string rawData, string passPhrase, ISecureManager secureRepository, IDeviceInfoProvider deviceInfoProvider, IMapper mapper) : base(baseUrl, publicKeys, rawData, passPhrase, secureRepository, deviceInfoProvider)
        {
            _mapper = mapper;
        }

        public async Task<IEnumerable<T>> GetCustomVATRates<T>(string language)
        {
            var url = $"Api/Masters/CustomVATRates?language={language}";

            var customVATRates = await GetAsync<IEnumerable<CustomVATRateApiModel>>(url);

            // A null reply yields an empty sequence. Otherwise Select maps lazily, so each rate is
            // mapped only when the caller enumerates the result, and mapped again on every later
            // enumeration.
            return customVATRates == null ? Enumerable.Empty<T>() : customVATRates.Select(e => _mapper.Map<CustomVATRateApiModel, T>(e));
        }
    }
}
