/*
 * HTTP contract for the API. GET returns a deserialized T, while POST, PUT and DELETE return an
 * ApiResult, which may carry a typed value. Request bodies are passed in as strings, with an
 * optional type and token.
 */
using System.Threading.Tasks;

namespace Galdetec.App.Core.Infrastructure
{
    public interface IGaldetecHttpService
    {
        Task<T> GetAsync<T>(string url, string token = null);

        Task<ApiResult> PostAsync(string url, string obj, string type = null);

        Task<ApiResult<T>> PostAsync<T>(string url, string obj, string type = null, string token = null);

        Task<ApiResult> PutAsync(string url, string obj = "", string type = null);

        Task<ApiResult<T>> PutAsync<T>(string url, string obj = "", string type = null);

        Task<ApiResult> DeleteAsync(string url);
    }
}
