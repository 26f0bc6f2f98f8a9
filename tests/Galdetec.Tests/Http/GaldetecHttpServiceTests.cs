/*
 * Starts an HttpListener on a free loopback port and answers each request from a background loop.
 * Every request gets the status code named in its path and a JSON body that carries the same code.
 * A GaldetecHttpService is pointed at that listener with stub token and device providers, and the
 * tests check how each verb turns a status into an exception, a Succeeded flag or parsed data. The
 * serve loop also records each Authorization header so the 401 test can check the bearer token.
 * Dispose closes the listener, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Xunit;

namespace Galdetec.Tests.Http
{
    /// <summary>
    /// The transport's result rules against a listener on 127.0.0.1 that answers each path
    /// "status/{code}" with that code and a small JSON body.
    /// </summary>
    public class GaldetecHttpServiceTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<string> _authorizations = new List<string>();
        private readonly GaldetecHttpService _service;

        public GaldetecHttpServiceTests()
        {
            // Binding to port 0 lets the operating system pick a free port, and the probe is
            // stopped at once so HttpListener can register that same port as its prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var baseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();

            _listener.Prefixes.Add(baseUrl);
            _listener.Start();
            // Serve runs unawaited for the life of the fixture, and xUnit builds a new instance
            // per test, so each test gets its own listener and port.
            Task.Run(Serve);
            // The stub TokenStore supplies "token-1" as the current token and DeviceInfo supplies
            // fixed device values.
            _service = new GaldetecHttpService(baseUrl, new[] { "sha256/none" }, null, null, new TokenStore(), new DeviceInfo());
        }

        public void Dispose()
        {
            // Closing the listener makes the pending GetContextAsync throw, and the serve loop
            // catches that and returns.
            _listener.Close();
        }

        [Fact]
        public async Task UnauthorizedIsThrownByEveryVerb()
        {
            // Every verb, generic or not, turns a 401 into UnauthorizedAccessException instead of
            // returning a result.
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.GetAsync<Answer>("status/401"));
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.PostAsync("status/401", "{}"));
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.PostAsync<Answer>("status/401", "{}"));
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.PutAsync("status/401", "{}"));
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.PutAsync<Answer>("status/401", "{}"));
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.DeleteAsync("status/401"));
            // Each 401 request carried "Bearer token-1", built from TokenStore.GetCurrentToken.
            Assert.All(_authorizations, a => Assert.Equal("Bearer token-1", a));
        }

        [Theory]
        [InlineData(200, true)]
        [InlineData(500, false)]
        public async Task SucceededFollowsTheStatusForPostPutAndDelete(int status, bool succeeded)
        {
            // Non-generic PostAsync, generic PutAsync and DeleteAsync report Succeeded as true for
            // 200 and false for 500, and they still return the status and, for Put, the parsed
            // body.
            var post = await _service.PostAsync($"status/{status}", "{}");
            var put = await _service.PutAsync<Answer>($"status/{status}", "{}");
            var delete = await _service.DeleteAsync($"status/{status}");

            Assert.Equal(succeeded, post.Succeeded);
            Assert.Equal((HttpStatusCode)status, post.StatusCode);
            Assert.Equal(succeeded, put.Succeeded);
            Assert.Equal(status, put.Data.Code);
            Assert.Equal(succeeded, delete.Succeeded);
        }

        [Theory]
        [InlineData(200)]
        [InlineData(500)]
        public async Task GenericPostSucceedsForAnyStatusButUnauthorized(int status)
        {
            // Unlike PutAsync<T>, generic PostAsync reports Succeeded as true for 500 too, and
            // GetAsync<T> returns the deserialized body itself rather than a result wrapper.
            var result = await _service.PostAsync<Answer>($"status/{status}", "{}");
            var read = await _service.GetAsync<Answer>($"status/{status}");

            Assert.True(result.Succeeded);
            Assert.Equal((HttpStatusCode)status, result.StatusCode);
            Assert.Equal(status, result.Data.Code);
            Assert.Equal(status, read.Code);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                // The list is shared with the test thread that asserts on it, so adds are taken
                // under this lock.
                lock (_authorizations)
                {
                    _authorizations.Add(context.Request.Headers["Authorization"]);
                }
                // For "/status/401", Url.Segments is "/", "status/", "401", so index 2 holds the
                // code.
                var code = int.Parse(context.Request.Url.Segments[2]);
                // The doubled braces are literal braces, so code 500 produces {"Code":500}, which
                // matches Answer.Code.
                var body = Encoding.UTF8.GetBytes($"{{\"Code\":{code}}}");
                context.Response.StatusCode = code;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                // Closing the response sends it and frees the request so the awaiting client call
                // can complete.
                context.Response.Close();
            }
        }

        public class Answer
        {
            public int Code { get; set; }
        }

        private class TokenStore : ISecureManager
        {
            public bool Contains(string key) => false;
            public T Get<T>(string key) => default(T);
            public void Save<T>(string key, T value) { }
            public void Delete(string key) { }
            public string GetCurrentToken() => "token-1";
            public string GetActiveUser() => null;
            public DateTime GetLocalUtcReference() => DateTime.MinValue;
            public DateTime GetRealUtcReference() => DateTime.MinValue;
            public int GetActiveUserId() => 0;
        }

        private class DeviceInfo : IDeviceInfoProvider
        {
            public string OS => "Android";
            public string AppVersion => "1.0";
            public string Language => "es";
            public long AvailableMainMemory => 0;
            public bool IsLowMainMemory => false;
            public long AvailableRemovableExternalStorage => 0;
        }
    }
}
