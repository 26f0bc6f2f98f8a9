// Stand-in for the IdentityModel package (3.x API): only the members Galdetec calls.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace IdentityModel.Client
{
    /// <summary>
    /// Posts token requests as a form to the token endpoint, with the client credentials in a
    /// Basic authorization header ("clientId:clientSecret", base64).
    /// </summary>
    public class TokenClient
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        private readonly string _address;
        private readonly string _clientId;
        private readonly string _clientSecret;

        public TokenClient(string address, string clientId, string clientSecret)
        {
            _address = address;
            _clientId = clientId;
            _clientSecret = clientSecret;
        }

        public Task<TokenResponse> RequestAuthorizationCodeAsync(string code, string redirectUri)
        {
            return RequestAsync(new Dictionary<string, string>
            {
                { "grant_type", "authorization_code" },
                { "code", code },
                { "redirect_uri", redirectUri }
            });
        }

        /// <summary>
        /// The extra values (a string dictionary or an object's properties) join the form.
        /// </summary>
        public Task<TokenResponse> RequestRefreshTokenAsync(string refreshToken, object extra = null)
        {
            var form = new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "refresh_token", refreshToken }
            };

            foreach (KeyValuePair<string, string> pair in RequestUrl.ToPairs(extra))
            {
                form[pair.Key] = pair.Value;
            }

            return RequestAsync(form);
        }

        private async Task<TokenResponse> RequestAsync(Dictionary<string, string> form)
        {
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, _address))
                {
                    string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(_clientId + ":" + _clientSecret));
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", credentials);
                    request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    request.Content = new FormUrlEncodedContent(form);

                    using (HttpResponseMessage response = await _httpClient.SendAsync(request).ConfigureAwait(false))
                    {
                        string content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        return new TokenResponse(response.StatusCode, response.ReasonPhrase, content);
                    }
                }
            }
            catch (Exception exception)
            {
                return new TokenResponse(exception);
            }
        }
    }
}
