/*
 * Plain settable copy of HTTP response data, separate from the System.Net.Http type of the same
 * name. Headers is an object array, and IsSuccessStatusCode is set directly rather than derived
 * from StatusCode.
 */
using System;
using System.Net;
using System.Net.Http;

namespace Galdetec.App.DTO
{
    public class HttpResponseMessage
    {
        public Version Version { get; set; }
        public HttpContent Content { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string ReasonPhrase { get; set; }
        public object[] Headers { get; set; }
        public HttpRequestMessage RequestMessage { get; set; }
        public bool IsSuccessStatusCode { get; set; }
    }
}
