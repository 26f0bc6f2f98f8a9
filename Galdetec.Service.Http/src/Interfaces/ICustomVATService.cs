/*
 * Fetches custom VAT rates for one language as a sequence of caller-chosen T.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galdetec.Service.Http.Interfaces
{
    public interface ICustomVATService
    {
        Task<IEnumerable<T>> GetCustomVATRates<T>(string language);
    }
}
