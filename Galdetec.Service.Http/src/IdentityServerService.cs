/*
 * Renews OAuth tokens at an identity server with IdentityModel's TokenClient and keeps the results
 * in ISecureManager storage. RefreshToken reads the stored refresh token and picks a delegated
 * refresh if an impersonation key exists, or a plain refresh otherwise. On success it writes back
 * the access token, the refresh token and the expiry time. A mapped result that lacks either token
 * is tracked in analytics and triggers a ForceLogout message. Failed requests are sent to crash
 * tracking through LogIdentityError, and GetRefreshToken separately exchanges an authorization
 * code for tokens.
 */
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;
using Galdetec.Service.Http.Interfaces;
using Galdetec.Service.Http.Models;
using IdentityModel.Client;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Polly;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Galdetec.Service.Http
{
	public class IdentityServerService : IIdentityServerService
    {
        private readonly ISecureManager _secureManager;
        /// <summary>
        /// Token endpoint address handed to every TokenClient this class creates.
        /// </summary>
        private readonly string _baseUrl;
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly IMapper _mapper;

        public IdentityServerService(string baseUrl, string clientId, string clientSecret, ISecureManager secureManager, IMapper mapper)
        {
            _baseUrl = baseUrl;
            _clientId = clientId;
            _clientSecret = clientSecret;
            _secureManager = secureManager;
            _mapper = mapper;
        }

        /// <summary>
		/// Refreshes the stored token, used after login
		/// </summary>
		public async Task<AuthSchemaApiModel> RefreshToken()
        {
            // Stays null when no refresh token is stored or when the request fails, and callers
            // receive that null.
            AuthSchemaApiModel authSchemaResult = null;
            string tokenType = string.Empty;

            // With no stored refresh token, nothing is requested, saved or logged.
            if (!_secureManager.Contains("logedcaptiorefreshtoken"))
            {
                return null;
            }
            string refreshToken = _secureManager.Get<string>("logedcaptiorefreshtoken");

            // The presence of this key alone selects the delegated path, and the new access token
            // is then saved under a different key than on the plain path.
            if (_secureManager.Contains("impersonatedGaldetecUserToRefreshToken"))
            {
                tokenType = "impersonatedGaldetecToken";
                string DelegatedUser = _secureManager.Get<string>("impersonatedGaldetecUserToRefreshToken");
                authSchemaResult = await RefreshTokenDelegation(_baseUrl, _clientId, _clientSecret, refreshToken, DelegatedUser);
            }
            else
            {
                tokenType = "logedcaptiotoken";
                authSchemaResult = await Refresh(_baseUrl, _clientId, _clientSecret, refreshToken);
            }

            // A null here means the failure was already logged, so nothing is saved and no logout
            // is forced.
            if (authSchemaResult != null)
            {
                // The expiry is decoded from the new access token, so it always matches the token
                // saved beside it.
                if (authSchemaResult.access_token != null && authSchemaResult.refresh_token != null)
                {
                    _secureManager.Save(tokenType, authSchemaResult.access_token);
                    _secureManager.Save("logedcaptiorefreshtoken", authSchemaResult.refresh_token);
                    _secureManager.Save("expirationTimeToken", JwtDecodification.GetTokenExpirationTime(authSchemaResult.access_token));
                }
                else
                {
                    // An impersonated user takes precedence over the logged user, and the label
                    // stays empty if neither key is stored.
                    string identity = "";
                    if (_secureManager.Contains("impersonatedGaldetecUser"))
                        identity = "impersonated " + _secureManager.Get<string>("impersonatedGaldetecUser");
                    else if (_secureManager.Contains("logedcaptiouser"))
                        identity = _secureManager.Get<string>("logedcaptiouser");

                    Analytics.TrackEvent("ForceLogout", new Dictionary<string, string> { { "ForceLogout: ", "Identity: " + identity }, });
                    // Subscribers to ForceLogout receive this service as the sender.
                    MessagingCenter.Send<object>(this, "ForceLogout");
                }                    
            }

            return authSchemaResult;
        }

        /// <summary>
        /// Nothing is stored here, and any error response is turned into null.
        /// </summary>
        public async Task<TokenResponse> GetRefreshToken(string url, string code, string clientId, string secret, string redirectURL)
        {
            TokenClient client = new TokenClient(url, clientId, secret);
            var result = await client.RequestAuthorizationCodeAsync(code, redirectURL);
            if (!result.IsError)
            {
                return result;
            }

            return null;
        }

        private async Task<AuthSchemaApiModel> Refresh(string url, string clientId, string secret, string refreshToken)
        {
            // Retries on any exception or error response, once immediately and then once after 300
            // ms, for at most three attempts. If every attempt returns an error, the last response
            // is logged below. If the last attempt throws, the exception leaves this method.
            var token = await Policy
                .Handle<Exception>()
                .OrResult<TokenResponse>(x => x.IsError)
                .WaitAndRetryAsync(new[]{
                    TimeSpan.Zero,
                    TimeSpan.FromMilliseconds(300)})
                .ExecuteAsync(async () =>
                {
                    // Each attempt builds its own client.
                    var client = new TokenClient(url, clientId, secret);
                    return await client.RequestRefreshTokenAsync(refreshToken);
                });

            if (!token.IsError)
            {
                return _mapper.Map<TokenResponse, AuthSchemaApiModel>(token);
            }

            LogIdentityError(token, refreshToken);
            return null;
        }

        private async Task<AuthSchemaApiModel> RefreshTokenDelegation(string url, string clientId, string secret, string refreshToken, string delegatedUserId)
        {
            var client = new TokenClient(url, clientId, secret);

            // Adds delegated_user as an extra request parameter, and a null id sends none. Unlike
            // Refresh, there is no retry, so a single failure is final.
            object dynamicResult = delegatedUserId == null ? null : new
            {
                delegated_user = delegatedUserId
            };

            var token = await client.RequestRefreshTokenAsync(refreshToken, dynamicResult);
            if (!token.IsError)
            {
                return _mapper.Map<TokenResponse, AuthSchemaApiModel>(token);
            }

            LogIdentityError(token, refreshToken, delegatedUserId);
            return null;
        }

        /// <summary>
        /// The default value marks plain, non-delegated refreshes in the crash report.
        /// </summary>
        private void LogIdentityError(TokenResponse tokenResponse, string refreshToken, string delegatedUserId = "NO_DELEGATION")
        {
            if (tokenResponse != null)
            {
                var custom = new Dictionary<string, string>
                {
                    {"Error:", tokenResponse.Error },
                    {"ErrorDescription:", tokenResponse.ErrorDescription },
                    {"ErrorType:", tokenResponse.ErrorType.ToString() },
                    {"HttpStatusCode:", tokenResponse.HttpStatusCode.ToString() },
                    {"DelegateUser:", delegatedUserId },
                    {"Raw:", tokenResponse?.Raw },
                };

                Crashes.TrackError(tokenResponse.Exception, custom);
            }
            else
            {
                // With no response to describe, only a generic error is recorded.
                Crashes.TrackError(new Exception("Error refreshing token"));
            }
        }
    }
}
