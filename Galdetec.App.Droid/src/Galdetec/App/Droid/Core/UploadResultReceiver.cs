/*
 * Receives upload result broadcasts from UploadService. It rebuilds success, status code, response
 * text and parameters from the intent extras and raises UploadResponseReceived with them.
 */
using System;
using System.Linq;
using System.Net;

using Android.Content;

using Galdetec.App.Core.Backgrounding;

namespace Galdetec.App.Droid.Core
{
    public class UploadResultReceiver : BroadcastReceiver
    {
        public event Action<bool, HttpStatusCode?, string, System.Collections.Generic.IEnumerable<Header>, string> UploadResponseReceived = delegate { };

        public override void OnReceive(Context context, Intent intent)
        {
            var succeeded = intent.GetBooleanExtra(UploadService.UPLOAD_SUCCEEDED, false);
            var resultText = intent.GetStringExtra(UploadService.UPLOAD_RESPONSE);
            // A status code of 0 or less, or no code at all, becomes null. For example, 404
            // becomes HttpStatusCode.NotFound, while the 0 sent after an exception becomes null.
            var statusCode = intent.GetIntExtra(UploadService.UPLOAD_STATUS_CODE, 0) > 0 ?
                         (HttpStatusCode?)intent.GetIntExtra(UploadService.UPLOAD_STATUS_CODE, 0) :
                         null;
            var parameters = intent.GetStringExtra(UploadService.UPLOAD_PARAMETERS);
            // No headers travel in the broadcast, so subscribers always get an empty sequence.
            var headerCollection = Enumerable.Empty<Header>();
            UploadResponseReceived(succeeded, statusCode, resultText, headerCollection, parameters);
        }
    }
}
