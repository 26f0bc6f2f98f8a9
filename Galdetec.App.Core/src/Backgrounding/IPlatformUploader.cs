using System;

namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// Sends uploads in the platform's background and reports each result through UploadFinished.
    /// </summary>
    public interface IPlatformUploader
    {
        event Action<UploadResponse> UploadFinished;

        /// <summary>
        /// Posts the stored body of fileName, or body when no file name is given, to url;
        /// parameters come back in the response.
        /// </summary>
        void Upload(string url, string body, string fileName, string token, string parameters);
    }
}
