/*
 * Android side of uploading JSON bodies. Upload places the body in UploadBodyCache and queues an
 * intent for UploadService that carries only the cache key. The service's result comes back as a
 * local broadcast, which the receiver registered in Startup turns into an UploadFinished event.
 * Startup must therefore run before results can be delivered. The class also saves, reads and
 * deletes image bodies as files in a ".crop" folder under internal storage.
 */
using System;
using System.IO;
using System.Net;

using AndroidX.LocalBroadcastManager.Content;

using Android.App;
using Android.Content;

using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Managers.Interfaces;

using Java.Nio;

using Microsoft.AppCenter.Analytics;

namespace Galdetec.App.Droid.Core
{
    public class PlatformUploader : BasePlatformUploader, IPlatformUploader, IStartable
    {
        private readonly IImageManager _imageManager;
        private UploadResultReceiver _receiver;

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action<UploadResponse> UploadFinished = delegate { };

        /// <summary>
        /// Intent extra keys shared with UploadService, which reads them back when handling the
        /// work.
        /// </summary>
        public const string EXTRA_URL = "com.galdetec.uploads.URL";
        public const string EXTRA_BODY = "com.galdetec.uploads.BODY";
        public const string EXTRA_TOKEN = "com.galdetec.uploads.TOKEN";
        public const string EXTRA_PARAMETERS = "com.galdetec.uploads.PARAMETERS";

        public PlatformUploader(IImageManager imageManager)
        {
            _imageManager = imageManager;
        }

        public void Upload(string url, string body, string fileName, string token, string parameters)
        {
            // With a file name, the body comes from the image manager and the file name is the
            // cache key; without one, the given body is stored under a fresh GUID.
            var uploadBody = !string.IsNullOrEmpty(fileName) ? _imageManager.GetImage(fileName) : body;
            var cacheKey = !string.IsNullOrEmpty(fileName) ? fileName : Guid.NewGuid().ToString();
            // If a body for the same file name is still cached, AddCache keeps the earlier one.
            UploadBodyCache.AddCache(cacheKey, uploadBody);
            var intent = new Intent(Application.Context, typeof(UploadService));
            intent.PutExtra(EXTRA_URL, url);
            intent.PutExtra(EXTRA_BODY, cacheKey);
            intent.PutExtra(EXTRA_TOKEN, token);
            intent.PutExtra(EXTRA_PARAMETERS, parameters);

            // Queued under UploadService's fixed job id, so the uploads run as work of that single
            // job.
            UploadService.EnqueueWork(Application.Context, intent);
        }

        #region Saving Image on internal storage
        public string GetImageBodyPath(string fileName)
        {
            return Path.Combine(GetPlatformDirectory(), fileName);
        }

        public string GetPlatformDirectory()
        {
            // The folder is created on demand, so callers get a path that exists even on first
            // use.
            var directory = Application.Context.FilesDir;
            var currentDir = new Java.IO.File(directory, ".crop");
            if (!currentDir.Exists())
                currentDir.Mkdirs();
            return currentDir.AbsolutePath;
        }

        public string SaveImageBody(string imageBody)
        {
            // The returned name is what GetImageBody and DeleteImageBody expect, not a full path.
            var fileName = GetUniqueId();
            var path = GetImageBodyPath(fileName);
            try
            {
                File.WriteAllText(path, imageBody);
            }
            catch (Exception e)
            {
                // A failed write is only logged; the file name is still returned.
                Console.WriteLine(e.ToString());
            }
            return fileName;
        }

        public string GetImageBody(string fileName)
        {
            var result = String.Empty;
            try
            {
                var path = GetImageBodyPath(fileName);
                // A missing file or any read error gives an empty string.
                if (File.Exists(path))
                    result = File.ReadAllText(path);
            }
            catch
            {
                result = String.Empty;
            }

            return result;
        }

        public bool DeleteImageBody(string fileName)
        {
            // Returns true when the file was deleted and also when it did not exist; false only if
            // an exception occurs.
            try
            {
                var path = GetImageBodyPath(fileName);
                if (File.Exists(path))
                    File.Delete(path);
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Cancel Uploads
        public void CancelUploads()
        {
        }
        #endregion

        public void Startup()
        {
            // Guarded so that repeated Startup calls register only one receiver.
            if (_receiver == null)
            {
                _receiver = new UploadResultReceiver();
                _receiver.UploadResponseReceived += UploadResponseReceived;

                var intentFilter = new IntentFilter(UploadService.UPLOAD_ACTION);
                // Local broadcasts stay inside the app process, which is where UploadService sends
                // them.
                LocalBroadcastManager.GetInstance(Application.Context).RegisterReceiver(_receiver, intentFilter);
            }
        }

        /// <summary>
        /// Wraps the receiver's loose values into one UploadResponse for subscribers.
        /// </summary>
        private void UploadResponseReceived(bool succeeded, HttpStatusCode? code, string response, System.Collections.Generic.IEnumerable<Header> headers, string parameters)
        {
            var uploadResponse = new UploadResponse(succeeded, code, response, headers, parameters);
            UploadFinished(uploadResponse);
        }
    }
}
