/*
 * RefreshToken yields the app's auth schema model. GetRefreshToken returns an IdentityModel
 * TokenResponse for the given url, code, client and redirect values.
 */
using System.Threading.Tasks;
using Galdetec.Service.Http.Models;
using IdentityModel.Client;

namespace Galdetec.Service.Http.Interfaces
{
    public interface IIdentityServerService
    {
        Task<AuthSchemaApiModel> RefreshToken();
        Task<TokenResponse> GetRefreshToken(string url, string code, string clientId, string secret, string redirectURL);
    }
}
