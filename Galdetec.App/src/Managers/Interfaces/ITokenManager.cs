/*
 * Declares refreshing the access token and exchanging an authorization response for a token
 * response.
 */
using IdentityModel.Client;
using System.Threading.Tasks;

namespace Galdetec.App.Managers.Interfaces
{
    public interface ITokenManager
    {
        Task<string> RefreshToken();

        Task<TokenResponse> GetToken(AuthorizeResponse authorizeResponse);
    }
}
