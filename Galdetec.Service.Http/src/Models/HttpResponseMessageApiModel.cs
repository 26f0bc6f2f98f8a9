/*
 * A settable object with the same members as HttpResponseMessage; headers are held as a plain
 * object array and IsSuccessStatusCode is stored, not computed from StatusCode.
 */
using System;
using System.Net;
using System.Net.Http;

namespace Galdetec.Service.Http.Models
{
    public class HttpResponseMessageApiModel
    {
        public Version Version { get; set; }
        public HttpContent Content { get; set; }

        public HttpStatusCode StatusCode { get; set; }
        public String ReasonPhrase { get; set; }
        public Object[] Headers { get; set; }
        public HttpRequestMessage RequestMessage { get; set; }
        public bool IsSuccessStatusCode { get; set; }
    }
}
