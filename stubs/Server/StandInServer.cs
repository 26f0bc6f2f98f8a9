// Stand-in for the company's mobile API, sign-in server and maps calls: builds the program, binds 127.0.0.1 only,
// reads every request body as text, checks bearer tokens on Api/ routes and runs each handler under one lock.
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galdetec.StandIn
{
    /// <summary>One call: body, query (strings only), route values, the signed-in user.</summary>
    public sealed class Req
    {
        public HttpContext Http;
        public Store Store;
        public string Raw;
        public JToken Body;
        /// <summary>The user the token acts as (the delegated user during a delegation).</summary>
        public JObject User;
        /// <summary>The user who signed in.</summary>
        public JObject Actor;

        public JObject Obj => Body as JObject ?? new JObject();
        public int Uid => User.I("Id") ?? 0;
        public string Q(string name) => Http.Request.Query.TryGetValue(name, out var v) ? v.ToString() : null;
        public string R(string name) => Http.Request.RouteValues.TryGetValue(name, out var v) ? v?.ToString() : null;
        public string Base => $"{Http.Request.Scheme}://{Http.Request.Host}{Http.Request.PathBase}/";
    }

    /// <summary>A status with a JSON body (null = empty body), or HTML, or a redirect.</summary>
    public sealed class Res
    {
        public int Status = 200;
        public string Body;
        public string Type = "application/json; charset=utf-8";
        public string Location;
        public byte[] Bytes;

        public static Res Ok(object body, int status = 200) => new Res { Status = status, Body = JsonConvert.SerializeObject(body) };
        public static Res Empty(int status = 200) => new Res { Status = status };
        public static Res NotFound => Empty(404);
    }

    public static class StandInServer
    {
        /// <summary>
        /// Builds the stand-in server. args as for the program (e.g. "--urls", "http://127.0.0.1:0");
        /// seedPath defaults to seed.json beside the assembly. Only 127.0.0.1 is ever bound.
        /// The state is the Store singleton in app.Services.
        /// </summary>
        public static WebApplication Build(string[] args, string seedPath = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var url = (builder.Configuration["urls"] ?? "http://127.0.0.1:5080").Split(';')[0];
            var port = int.Parse(url.Substring(url.LastIndexOf(':') + 1).TrimEnd('/'));
            builder.WebHost.UseUrls($"http://{IPAddress.Loopback}:{port}");
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var store = new Store(seedPath ?? builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            Identity.Map(app, store);
            Api.MapExpenses(app, store);
            Api.MapReports(app, store);
            Api.MapOthers(app, store);
            Maps.Map(app, store);
            return app;
        }

        public static void Route(WebApplication app, Store store, string verb, string pattern, Func<Req, Res> handler)
        {
            var api = pattern.StartsWith("Api/", StringComparison.OrdinalIgnoreCase);
            app.MapMethods(pattern, new[] { verb }, async (HttpContext c) =>
            {
                var raw = await new StreamReader(c.Request.Body).ReadToEndAsync();
                Res res;
                lock (store.Gate)
                {
                    var req = new Req { Http = c, Store = store, Raw = raw, Body = J.Parse(raw) };
                    string auth = c.Request.Headers.Authorization;
                    var grant = auth != null && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? store.Check(auth.Substring(7).Trim()) : null;
                    if (grant != null)
                    {
                        req.User = store.User(grant.UserId);
                        req.Actor = store.User(grant.ActorId);
                    }
                    res = api && req.User == null ? Res.Empty(401) : handler(req);
                }
                c.Response.StatusCode = res.Status;
                if (res.Location != null)
                {
                    c.Response.Headers.Location = res.Location;
                }
                if (res.Body != null || res.Bytes != null)
                {
                    c.Response.ContentType = res.Type;
                    await c.Response.Body.WriteAsync(res.Bytes ?? System.Text.Encoding.UTF8.GetBytes(res.Body));
                }
            });
        }
    }
}
