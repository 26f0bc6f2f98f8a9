/*
 * Sends authenticated JSON requests to one base URL over a certificate-pinned handler, retries
 * transient failures, and turns the outcome into ApiResult values. Each call builds a fresh
 * HttpClient around a new GaldetecNativeMessageHandler. It adds the bearer token and, for every
 * method except GET, the device headers, then runs the request through the instance's Polly retry
 * policy. A completed response with status 401 throws UnauthorizedAccessException, and so does a
 * final exception carrying the pinning HResult. Other failures come back as an unsuccessful result
 * or, for GET, as default(T). Response bodies are read as JSON with a default Newtonsoft
 * serializer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;
using Newtonsoft.Json;
using Polly;

namespace Galdetec.App.Core.Infrastructure {
    public class GaldetecHttpService : IGaldetecHttpService {
        /// <summary>
        /// HResult that marks a failed certificate pin; CheckCertificatePinningError compares
        /// exceptions against it.
        /// </summary>
        const int HRESULT_CERTIFICATE_PINNING_ERROR = -2146233029;

        readonly ISecureManager _secureManager;
        readonly IDeviceInfoProvider _deviceInfoProvider;
        readonly string _baseUrl;
        readonly string[] _publicKeys;
        readonly string _rawData;
        readonly string _passPhrase;

        protected Policy _policy;
        protected Policy Policy
        {
            get
            {
                // Created once per service instance and reused by all of its calls.
                if (_policy == null)
                {
                    // Retries up to three times after a TaskCanceledException (which an HttpClient
                    // timeout raises) or a WebException, so one call makes at most four attempts.
                    // The retry callback does nothing, and other exception types are not retried.
                    _policy = Policy.Handle<TaskCanceledException>()
                        .Or<WebException>()
                        .RetryAsync(3, (exception, retryCount) => {  });
                }

                return _policy;
            }
        }

        public GaldetecHttpService(string baseUrl, string[] publicKeys, string rawData, string passPhrase, ISecureManager secureManager, IDeviceInfoProvider deviceInfoProvider)
        {
            _secureManager = secureManager;
            _deviceInfoProvider = deviceInfoProvider;
            _baseUrl = baseUrl;
            _publicKeys = publicKeys;
            _rawData = rawData;
            _passPhrase = passPhrase;
        }

        /// <summary>
        /// Sends a GET with the given token, or the stored one when token is null. It deserializes
        /// the body of any completed response other than 401, whatever its status, and sends no
        /// device headers. If every attempt fails with a non-pinning error, default(T) is returned
        /// and the exception is dropped.
        /// </summary>
        public virtual async Task<T> GetAsync<T>(string url, string token = null)
        {
            T data = default;

            // Handler timeout of 1 min 40 s (100 s), the same as HttpClient's own default timeout.
            using (var client = new HttpClient(new GaldetecNativeMessageHandler(_baseUrl, _publicKeys, _rawData, _passPhrase) { DisableCaching = true, Timeout = new TimeSpan(0, 1, 40) }))
            {
                AddAccessToken(client, token);
                // The URL is plain concatenation of the base URL and the relative path, with no
                // separator added.
                var policyResult = await Policy.ExecuteAndCaptureAsync(async () => await client.GetAsync(_baseUrl + url));

                if (policyResult.Outcome == OutcomeType.Successful)
                {
                    if (policyResult.Result.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new UnauthorizedAccessException();
                    }
                    data = await DeserializeFromStream<T>(policyResult.Result);
                }

                // Reached with a non-null exception only when the outcome failed; a pinning
                // failure becomes UnauthorizedAccessException here.
                if (policyResult.FinalException != null)
                {
                    CheckCertificatePinningError(policyResult.FinalException);
                }
            }
            return data;
        }

        /// <summary>
        /// Posts obj as a string body and reports success from the response status code without
        /// reading the response body. The token always comes from the secure manager.
        /// </summary>
        public virtual async Task<ApiResult> PostAsync(string url, string obj, string type = null)
        {
            using (var client = new HttpClient(new GaldetecNativeMessageHandler(_baseUrl, _publicKeys, _rawData, _passPhrase) { DisableCaching = true, Timeout = new TimeSpan(0, 1, 40) }))
            {
                // Token before device info: AddAccessToken clears all default headers when it adds
                // one, so reversing the order would drop OS, AppVersion and Language.
                AddAccessToken(client, null);
                AddDeviceInfo(client);
                // type sets the media type, and null falls back to application/json; the text is
                // always UTF-8 encoded.
                StringContent postContent = type != null ? new StringContent(obj, Encoding.UTF8, type) : new StringContent(obj, Encoding.UTF8, "application/json");
                var policyResult = await Policy.ExecuteAndCaptureAsync(async () => await client.PostAsync($"{_baseUrl}{url}", postContent));

                if (policyResult.Outcome == OutcomeType.Successful)
                {
                    if (policyResult.Result.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new UnauthorizedAccessException();
                    }

                    return new ApiResult()
                    {
                        Succeeded = policyResult.Result.IsSuccessStatusCode,
                        StatusCode = policyResult.Result.StatusCode
                    };
                }

                // No response arrived, so StatusCode stays null and the captured exception, if
                // any, is attached.
                var result = new ApiResult()
                {
                    Succeeded = false
                };

                if (policyResult.FinalException != null)
                {
                    CheckCertificatePinningError(policyResult.FinalException);
                    result.Exception = policyResult.FinalException;
                }


                return result;
            }
        }

        /// <summary>
        /// Posts obj and deserializes the response body into Data. Unlike the non-generic overload,
        /// Succeeded is true for any completed response other than 401. A 4xx or 5xx therefore
        /// still yields Succeeded true with its StatusCode, and its body is still parsed.
        /// </summary>
        public virtual async Task<ApiResult<T>> PostAsync<T>(string url, string obj, string type = null, string token = null)
        {
            using (var client = new HttpClient(new GaldetecNativeMessageHandler(_baseUrl, _publicKeys, _rawData, _passPhrase) { DisableCaching = true, Timeout = new TimeSpan(0, 6, 0) }))
            {
                // Both the handler and the client get six minutes; HttpClient's default 100 s
                // timeout would otherwise cancel the request first.
                client.Timeout = new TimeSpan(0, 6, 0);
                AddAccessToken(client, token);
                AddDeviceInfo(client);
                StringContent postContent = type != null ? new StringContent(obj, Encoding.UTF8, type) : new StringContent(obj, Encoding.UTF8, "application/json");
                var policyResult = await Policy.ExecuteAndCaptureAsync(async () => await client.PostAsync($"{_baseUrl}{url}", postContent));

                if (policyResult.Outcome == OutcomeType.Successful)
                {
                    if (policyResult.Result.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new UnauthorizedAccessException();
                    }
                    var response = policyResult.Result;

                    var result = new ApiResult<T>
                    {
                        Succeeded = true,
                        StatusCode = policyResult.Result.StatusCode,
                        Data = await DeserializeFromStream<T>(response)
                    };

                    return result;
                }

                // After all attempts fail there is no response, so StatusCode is reported as
                // RequestTimeout whatever the cause. For example, a WebException after four
                // attempts still shows 408.
                var apiResult = new ApiResult<T>() { Succeeded = false, StatusCode = policyResult.Result != null ? policyResult.Result.StatusCode : HttpStatusCode.RequestTimeout, Data = default };

                if (policyResult.FinalException != null)
                {
                    CheckCertificatePinningError(policyResult.FinalException);
                    apiResult.Exception = policyResult.FinalException;
                }

                return apiResult;
            }
        }

        /// <summary>
        /// Puts obj (an empty body by default) and, like the non-generic PostAsync, reports success
        /// from the status code without reading the body.
        /// </summary>
        public virtual async Task<ApiResult> PutAsync(string url, string obj = "", string type = null)
        {
            using (var client = new HttpClient(new GaldetecNativeMessageHandler(_baseUrl, _publicKeys, _rawData, _passPhrase) { DisableCaching = true, Timeout = new TimeSpan(0, 1, 40) }))
            {
                AddAccessToken(client, null);
                AddDeviceInfo(client);
                StringContent postContent = type != null ? new StringContent(obj, Encoding.UTF8, type) : new StringContent(obj, Encoding.UTF8, "application/json");
                var policyResult = await Policy.ExecuteAndCaptureAsync(async () => await client.PutAsync($"{_baseUrl}{url}", postContent));

                if (policyResult.Outcome == OutcomeType.Successful)
                {
                    if (policyResult.Result.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new UnauthorizedAccessException();
                    }
                    return new ApiResult()
                    {
                        Succeeded = policyResult.Result.IsSuccessStatusCode,
                        StatusCode = policyResult?.Result?.StatusCode ?? HttpStatusCode.PreconditionFailed
                    };
                }

                // With no response the status falls back to PreconditionFailed, so a failed PUT
                // reports that code rather than null.
                var result = new ApiResult()
                {
                    Succeeded = false,
                    StatusCode = policyResult?.Result?.StatusCode ?? HttpStatusCode.PreconditionFailed
                };

                if (policyResult.FinalException != null)
                {
                    CheckCertificatePinningError(policyResult.FinalException);
                    result.Exception = policyResult.FinalException;
                }

                return result;
            }
        }

        /// <summary>
        /// Same flow as the generic PostAsync, but it keeps the 100 s timeout and sets Succeeded
        /// from IsSuccessStatusCode. The body is deserialized for any completed non-401 response.
        /// </summary>
        public virtual async Task<ApiResult<T>> PutAsync<T>(string url, string obj = "", string type = null)
        {
            using (var client = new HttpClient(new GaldetecNativeMessageHandler(_baseUrl, _publicKeys, _rawData, _passPhrase) { DisableCaching = true, Timeout = new TimeSpan(0, 1, 40) }))
            {
                AddAccessToken(client, null);
                AddDeviceInfo(client);
                StringContent postContent = type != null ? new StringContent(obj, Encoding.UTF8, type) : new StringContent(obj, Encoding.UTF8, "application/json");
                var policyResult = await Policy.ExecuteAndCaptureAsync(async () => await client.PutAsync($"{_baseUrl}{url}", postContent));

                if (policyResult.Outcome == OutcomeType.Successful)
                {
                    if (policyResult.Result.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new UnauthorizedAccessException();
                    }
                    var response = policyResult.Result;

                    var result = new ApiResult<T>
                    {
                        Succeeded = response.IsSuccessStatusCode,
                        StatusCode = response.StatusCode,
                        Data = await DeserializeFromStream<T>(response)
                    };

                    return result;
                }

                // Failure without a response is reported as PreconditionFailed.
                var apiResult = new ApiResult<T>() { Succeeded = false, StatusCode = policyResult?.Result?.StatusCode ?? HttpStatusCode.PreconditionFailed, Data = default };

                if (policyResult.FinalException != null)
                {
                    CheckCertificatePinningError(policyResult.FinalException);
                    apiResult.Exception = policyResult.FinalException;
                }

                return apiResult;
            }
        }

        /// <summary>
        /// Sends a DELETE with the stored token. Unlike the other methods it checks for 401 before
        /// looking at the outcome. It uses null-conditional access because Result is null when
        /// every attempt threw.
        /// </summary>
        public virtual async Task<ApiResult> DeleteAsync(string url)
        {
            ApiResult result = new ApiResult();
            using (var client = new HttpClient(new GaldetecNativeMessageHandler(_baseUrl, _publicKeys, _rawData, _passPhrase) { DisableCaching = true, Timeout = new TimeSpan(0, 1, 40) }))
            {
                AddAccessToken(client);
                AddDeviceInfo(client);
                var policyResult = await Policy.ExecuteAndCaptureAsync(async () => await client.DeleteAsync($"{_baseUrl}{url}"));

                if (policyResult.Result?.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new UnauthorizedAccessException();
                }
                // Success needs both a completed call and a 2xx status; StatusCode stays null when
                // no response came.
                result.Succeeded = policyResult.Outcome == OutcomeType.Successful && policyResult.Result?.IsSuccessStatusCode == true;
                result.StatusCode = policyResult.Result?.StatusCode;

                if (policyResult.FinalException != null)
                {
                    CheckCertificatePinningError(policyResult.FinalException);
                    result.Exception = policyResult.FinalException;
                }
            }

            return result;
        }

        /// <summary>
        /// A timeout is a TaskCanceledException with the same HResult; it stays a plain failure.
        /// </summary>
        private void CheckCertificatePinningError(Exception exception)
        {
            // Throws instead of returning, so a pinning failure escapes every caller as
            // UnauthorizedAccessException instead of becoming an unsuccessful ApiResult.
            if (exception.HResult == HRESULT_CERTIFICATE_PINNING_ERROR && !(exception is TaskCanceledException))
            {
                throw new UnauthorizedAccessException();
            }
        }

        /// <summary>
        /// Streams the body straight into a JsonTextReader instead of reading it into a string
        /// first. The serializer uses Newtonsoft defaults, so no custom converters or naming
        /// settings apply.
        /// </summary>
        private async Task<T> DeserializeFromStream<T>(HttpResponseMessage response)
        {
            using (var stream = await response.Content.ReadAsStreamAsync())
            using (var streamReader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(streamReader))
            {
                var serializer = new JsonSerializer();
                return serializer.Deserialize<T>(jsonReader);
            }
        }

        /// <summary>
        /// Uses externalToken when it is non-null, otherwise the secure manager's current token. An
        /// empty externalToken therefore skips the manager and adds no header. A null or empty
        /// token leaves existing headers alone, while a non-empty one first clears every default
        /// header.
        /// </summary>
        private void AddAccessToken(HttpClient client, string externalToken = null)
        {
            string token;
            if (externalToken == null)
            {
                token = _secureManager.GetCurrentToken();
            }
            else
            {
                token = externalToken;
            }

            if (!string.IsNullOrEmpty(token))
            {
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
            }
        }


        private void AddDeviceInfo(HttpClient client)
        {
            client.DefaultRequestHeaders.Add("OS", _deviceInfoProvider.OS);
            client.DefaultRequestHeaders.Add("AppVersion", _deviceInfoProvider.AppVersion);
            client.DefaultRequestHeaders.Add("Language", _deviceInfoProvider.Language);
        }
    }
}
