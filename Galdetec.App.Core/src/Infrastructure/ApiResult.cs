/*
 * Outcome of an HTTP call: success flag, the status code if a response came, any captured
 * exception, and optionally deserialized data.
 */
using System;
using System.Net;

namespace Galdetec.App.Core.Infrastructure
{
    public class ApiResult
    {
        public bool Succeeded { get; set; }
        public HttpStatusCode? StatusCode { get; set; }
        public Exception Exception { get; set; }
    }

    public class ApiResult<T> : ApiResult
    {

        public T Data { get; set; }
    }
}
