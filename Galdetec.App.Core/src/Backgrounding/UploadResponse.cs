using System.Collections.Generic;
using System.Net;

namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// Outcome of one upload as the platform uploader reports it. StatusCode is null when no
    /// answer arrived; Parameters is the string handed to Upload, given back unchanged.
    /// </summary>
    public class UploadResponse
    {
        public bool Succeeded { get; private set; }
        public HttpStatusCode? StatusCode { get; private set; }
        public string Response { get; private set; }
        public IEnumerable<Header> Headers { get; private set; }
        public string Parameters { get; private set; }

        public UploadResponse(bool succeeded, HttpStatusCode? statusCode, string response, IEnumerable<Header> headers, string parameters)
        {
            Succeeded = succeeded;
            StatusCode = statusCode;
            Response = response;
            Headers = headers;
            Parameters = parameters;
        }
    }

    /// <summary>
    /// One response header of an upload.
    /// </summary>
    public class Header
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
