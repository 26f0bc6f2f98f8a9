/*
 * Background job service that performs the HTTP POST for uploads queued by PlatformUploader.
 * OnHandleWork reads the intent extras and takes the body out of UploadBodyCache. It sends the
 * body as JSON with bearer and device headers. It then broadcasts success, status code, response
 * text and parameters under UPLOAD_ACTION. UploadBodyCache is the in-process static store that
 * links Upload and this service.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;

using AndroidX.Core.App;
using AndroidX.LocalBroadcastManager.Content;

using Galdetec.App.Core.Helpers;

using Java.Lang;

using Microsoft.AppCenter.Analytics;

namespace Galdetec.App.Droid.Core
{
    [Service(Name = "galdetec.ongest.com.UploadService", Permission = "android.permission.BIND_JOB_SERVICE", Exported = true)]
    public class UploadService : JobIntentService
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        /// <summary>
        /// Every enqueue uses this one job id, so all upload work is handled under the same job.
        /// </summary>
        private static int MY_JOB_ID = 1000;

        public const string UPLOAD_ACTION = "com.galdetec.uploads.UPLOAD_ACTION";
        public const string UPLOAD_SUCCEEDED = "com.galdetec.uploads.UPLOAD_EXTRA_SUCCEEDED";
        public const string UPLOAD_STATUS_CODE = "com.galdetec.uploads.UPLOAD_EXTRA_STATUS_CODE";
        public const string UPLOAD_RESPONSE = "com.galdetec.uploads.UPLOAD_EXTRA_RESPONSE";
        public const string UPLOAD_PARAMETERS = "com.galdetec.uploads.UPLOAD_EXTRA_PARAMETERS";


        public UploadService()
        {
            _deviceInfoProvider = new DeviceInfoProvider();
        }

        protected override void OnHandleWork(Intent intent)
        {
            // The work runs on a task that is waited on, so OnHandleWork returns only after the POST
            // is done.
            Task.Run(async () =>
            {
                var url = intent.GetStringExtra(PlatformUploader.EXTRA_URL);
                var bodyRef = intent.GetStringExtra(PlatformUploader.EXTRA_BODY);
                var token = intent.GetStringExtra(PlatformUploader.EXTRA_TOKEN);
                var parameters = intent.GetStringExtra(PlatformUploader.EXTRA_PARAMETERS);
                // Removing the body means each cached body is sent once. If the key is missing,
                // body is null and StringContent throws, so the job lands in the catch and is
                // broadcast as a failure.
                var body = UploadBodyCache.GetAndRemoveCache(bodyRef);

                var client = new HttpClient();
                try
                {
                    var stringContent = new StringContent(body, Encoding.UTF8, "application/json");
                    // Headers must be set in this order, because AddAuthenticationHeader clears
                    // all default headers first. Calling it after AddDeviceInfo would drop the
                    // device headers.
                    AddAuthenticationHeader(client, token);
                    AddDeviceInfo(client);
                    var response = await client.PostAsync(url, stringContent);
                    if (response.IsSuccessStatusCode)
                    {
                        var resultText = await response.Content.ReadAsStringAsync();
                        BroadcastUploadResult(true, response.StatusCode, resultText, parameters);
                    }
                    else
                    {
                        // A non-success status carries no response text, only the code and
                        // parameters.
                        BroadcastUploadResult(false, response.StatusCode, response: null, parameters: parameters);
                    }
                }
                catch (System.Exception ex)
                {
                    Analytics.TrackEvent("Failed Upload", new Dictionary<string, string> { {"Exception: ", $"{ex.Message} - {_deviceInfoProvider.AppVersion} - {_deviceInfoProvider.OS}"} });
                    // No status code is known here, so the broadcast carries 0, which the receiver
                    // turns into null.
                    BroadcastUploadResult(false, null, parameters: parameters);
                }
            }).GetAwaiter().GetResult();
        }

        public static void EnqueueWork(Context context, Intent work)
        {
            Class cls = Class.FromType(typeof(UploadService));
            EnqueueWork(context, cls, MY_JOB_ID, work);
        }

        private void AddAuthenticationHeader(HttpClient client, string token)
        {
            client.DefaultRequestHeaders.Clear();
            // A blank token leaves the request without an Authorization header.
            if (!string.IsNullOrWhiteSpace(token))
                client.DefaultRequestHeaders.Add("Authorization", $"Bearer {token}");
        }

        private void AddDeviceInfo(HttpClient client)
        {
            client.DefaultRequestHeaders.Add("OS", _deviceInfoProvider.OS);
            client.DefaultRequestHeaders.Add("AppVersion", _deviceInfoProvider.AppVersion);
            client.DefaultRequestHeaders.Add("Language", _deviceInfoProvider.Language);
        }

        private void BroadcastUploadResult(bool succeeded, HttpStatusCode? code, string response = null, string parameters = null)
        {
            Intent intent = new Intent(UPLOAD_ACTION);
            intent.PutExtra(UPLOAD_SUCCEEDED, succeeded);
            // 0 stands for "no status code", because an intent extra cannot hold a nullable int.
            intent.PutExtra(UPLOAD_STATUS_CODE, code.HasValue ? (int)code.Value : 0);
            intent.PutExtra(UPLOAD_RESPONSE, response);
            intent.PutExtra(UPLOAD_PARAMETERS, parameters);

            // Sent through the local broadcast manager, so only receivers registered in this
            // process, such as the one from PlatformUploader.Startup, get it.
            LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);
        }
    }

    /// <summary>
    /// Static and concurrent so that the uploader and the service's worker thread can share bodies
    /// within the same process.
    /// </summary>
    public static class UploadBodyCache
    {
        private static System.Collections.Concurrent.ConcurrentDictionary<string, string> _cache = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();

        public static void AddCache(string key, string body)
        {
            // A key already present keeps its first body; the new one is ignored.
            if (!_cache.ContainsKey(key))
                _cache.TryAdd(key, body);
        }

        /// <summary>
        /// Returns null on a miss, and also when another thread removed the entry first.
        /// </summary>
        public static string GetAndRemoveCache(string key)
        {
            string value;
            if (_cache.ContainsKey(key) && _cache.TryRemove(key, out value))
                return value;

            return null;
        }

        /// <summary>
        /// Reads without removing, so the entry stays for GetAndRemoveCache.
        /// </summary>
        public static string GetCache(string key)
        {
            string value;
            if (_cache.ContainsKey(key) && _cache.TryGetValue(key, out value))
                return value;

            return null;
        }
    }
}
