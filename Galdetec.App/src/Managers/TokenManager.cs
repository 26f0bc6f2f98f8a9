/*
 * Obtains tokens from the identity server service. RefreshToken returns only the access token
 * string from a refresh. GetToken exchanges the authorization code from an authorize response at
 * the token endpoint, passing the client id, client secret and redirect URI.
 */
using System.Threading.Tasks;
using Galdetec.App.Core.Managers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using IdentityModel.Client;

namespace Galdetec.App.Managers
{
    public class TokenManager : ITokenManager
    {
        private readonly IIdentityServerService _identityServerService;
        private readonly ISecureManager _secureManager;
        public TokenManager(IIdentityServerService identityServerService, ISecureManager secureManager)
        {
            _identityServerService = identityServerService;
            _secureManager = secureManager;
        }


        public async Task<string> RefreshToken()
        {
            var response = await _identityServerService.RefreshToken();
            // A null response from the service yields null, so callers must treat null as a failed
            // refresh.
            if(!(response is null))
            {
                return response.access_token;
            }

            return null;
        }

        public async Task<TokenResponse> GetToken(AuthorizeResponse authorizeResponse)
        {
            var response = await _identityServerService.GetRefreshToken(Galdetec.App.Helpers.Constants.Server("https://login.identity.example/identity/connect/token"), authorizeResponse.Code, "<client-id>", "<client-secret>", "intent://app.mobile.example/redirect");
            return response;
        }
    }
}
