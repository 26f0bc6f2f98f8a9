/*
 * Adds a session layer over the HTTP calls inherited from GaldetecHttpService by overriding GET,
 * both POST and both PUT variants, and DELETE with the same sequence. Each override reads the
 * stored expiry time, lets the expiration handler renew the token through the identity server
 * service when that time has passed, and only then calls the base method. An
 * UnauthorizedAccessException from the base leads to one more renewal and one retry. A second one
 * broadcasts a logout message through MessagingCenter and returns a failure value instead of
 * throwing. Other exceptions are not caught and reach the caller unchanged.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Galdetec.Service.Http
{
    /// <summary>
    /// Wraps every HTTP verb with the same token policy. Renew the token if it has expired, try the
    /// call, renew again on UnauthorizedAccessException, retry once, and then force logout.
    /// </summary>
    public class BaseService : GaldetecHttpService
    {
        /// <summary>
        /// Handed to OnTokenExpired on each renewal; this class never calls it directly.
        /// </summary>
        public readonly IIdentityServerService _identityServerService;
        /// <summary>
        /// Kept here as well as passed to the base constructor, because every override reads the
        /// expiry time from it before the first attempt.
        /// </summary>
        private readonly ISecureManager _secureManager;

        /// <summary>
        /// Both decisions go through this handler: IsTokenExpired judges the stored time, and
        /// OnTokenExpired performs the renewal.
        /// </summary>
        private readonly ITokenExpirationHandler _tokenExpirationHandler;
        /// <summary>
        /// The first six arguments are forwarded to GaldetecHttpService; the identity server
        /// service and the expiration handler are used only by this class.
        /// </summary>
        public BaseService(string baseUrl, string[] publicKeys, string rawData, string passPhrase, ISecureManager secureManager, IDeviceInfoProvider deviceInfoProvider, IIdentityServerService identityServerService, ITokenExpirationHandler tokenExpirationHandler)
            : base(baseUrl, publicKeys, rawData, passPhrase, secureManager, deviceInfoProvider)
        {
            _identityServerService = identityServerService;
            _secureManager = secureManager;
            _tokenExpirationHandler = tokenExpirationHandler;
        }

        public override async Task<T> GetAsync<T>(string url, string token = null)
        {
            // The expiry time is read from secure storage under "expirationTimeToken". Renewing
            // before the call avoids a wasted round trip with a stale token.
            if (_tokenExpirationHandler.IsTokenExpired(_secureManager.Get<DateTime>("expirationTimeToken")))
            {
                // Awaited so the request below does not start before the renewal finishes.
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
            }

            try
            {
                // The token argument is passed through unchanged on both attempts, and the expiry
                // check above reads the stored time whether or not an explicit token was given.
                return await base.GetAsync<T>(url, token);
            }
            catch (UnauthorizedAccessException)
            {
                // The token can still be rejected even though it has not expired by local time. So
                // it is renewed once more before the single retry.
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
                try
                {
                    return await base.GetAsync<T>(url, token);
                }
                catch (UnauthorizedAccessException)
                {
                    // A second rejection ends the session. Callers get default(T), which is null
                    // for reference types, so they must handle a null result.
                    ForceLogout();
                    return default(T);
                }
            }
        }
        /// <summary>
        /// Same sequence as GetAsync, but a second rejection yields an ApiResult with only
        /// Succeeded set to false, so Data, Exception and StatusCode keep their defaults.
        /// </summary>
        public override async Task<ApiResult<T>> PostAsync<T>(string url, string obj, string type = null, string token = null)
        {
            if (_tokenExpirationHandler.IsTokenExpired(_secureManager.Get<DateTime>("expirationTimeToken")))
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
            }

            try
            {
                // Only a thrown UnauthorizedAccessException leads to renewal; a result returned by
                // the base, successful or not, goes straight back to the caller.
                return await base.PostAsync<T>(url, obj, type, token);
            }
            catch (UnauthorizedAccessException)
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
                try
                {
                    // Resent with the same url, body, type and token as the first attempt.
                    return await base.PostAsync<T>(url, obj, type, token);
                }
                catch (UnauthorizedAccessException)
                {
                    ForceLogout();
                    // The ApiResult variants report a forced logout as a failed result.
                    return new ApiResult<T> { Succeeded = false };
                }
            }
        }

        /// <summary>
        /// This non-generic overload takes no token parameter, so none is forwarded to the base on
        /// either attempt.
        /// </summary>
        public override async Task<ApiResult> PostAsync(string url, string obj, string type = null)
        {
            if (_tokenExpirationHandler.IsTokenExpired(_secureManager.Get<DateTime>("expirationTimeToken")))
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
            }

            try
            {
                return await base.PostAsync(url, obj, type);
            }
            catch (UnauthorizedAccessException)
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
                try
                {
                    return await base.PostAsync(url, obj, type);
                }
                catch (UnauthorizedAccessException)
                {
                    ForceLogout();
                    return new ApiResult { Succeeded = false };
                }
            }
        }

        /// <summary>
        /// Here obj defaults to an empty string, so a PUT without a body still passes through the
        /// same expiry check and single retry.
        /// </summary>
        public override async Task<ApiResult<T>> PutAsync<T>(string url, string obj = "", string type = null)
        {
            if (_tokenExpirationHandler.IsTokenExpired(_secureManager.Get<DateTime>("expirationTimeToken")))
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
            }

            try
            {
                return await base.PutAsync<T>(url, obj, type);
            }
            catch (UnauthorizedAccessException)
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
                try
                {
                    return await base.PutAsync<T>(url, obj, type);
                }
                catch (UnauthorizedAccessException)
                {
                    ForceLogout();
                    return new ApiResult<T> { Succeeded = false };
                }
            }
        }

        /// <summary>
        /// Mirrors the generic PUT, returning a plain ApiResult with Succeeded false after a second
        /// rejection.
        /// </summary>
        public override async Task<ApiResult> PutAsync(string url, string obj = "", string type = null)
        {
            if (_tokenExpirationHandler.IsTokenExpired(_secureManager.Get<DateTime>("expirationTimeToken")))
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
            }

            try
            {
                return await base.PutAsync(url, obj, type);
            }
            catch (UnauthorizedAccessException)
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
                try
                {
                    return await base.PutAsync(url, obj, type);
                }
                catch (UnauthorizedAccessException)
                {
                    ForceLogout();
                    return new ApiResult { Succeeded = false };
                }
            }
        }
        /// <summary>
        /// DELETE takes only the url, so the retry resends nothing but the address.
        /// </summary>
        public override async Task<ApiResult> DeleteAsync(string url)
        {
            if (_tokenExpirationHandler.IsTokenExpired(_secureManager.Get<DateTime>("expirationTimeToken")))
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
            }

            try
            {
                return await base.DeleteAsync(url);
            }
            catch (UnauthorizedAccessException)
            {
                await _tokenExpirationHandler.OnTokenExpired(_identityServerService);
                try
                {
                    return await base.DeleteAsync(url);
                }
                catch (UnauthorizedAccessException)
                {
                    ForceLogout();
                    return new ApiResult { Succeeded = false };
                }
            }
        }

        /// <summary>
        /// The message is sent with a fresh object as sender. Subscribers must therefore listen for
        /// "ForceLogout" without filtering on a specific sender type.
        /// </summary>
        private void ForceLogout()
        {
            // The message carries no payload, so subscribers learn only that the session ended,
            // not which request was rejected.
            MessagingCenter.Send(new object(), "ForceLogout");
        }
    }
}
