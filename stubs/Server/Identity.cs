// Stand-in for the sign-in server (ref/api-endpoints.md §4): the authorize page with its login form, and the token
// endpoint (authorization_code, refresh_token, refresh_token + delegated_user) issuing JWT-shaped tokens with exp.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json.Linq;

namespace Galdetec.StandIn
{
    public static class Identity
    {
        public static void Map(WebApplication app, Store s)
        {
            StandInServer.Route(app, s, "GET", "identity/connect/authorize", r => Authorize(r, Query(r), false));
            StandInServer.Route(app, s, "POST", "identity/connect/authorize", r => Authorize(r, Form(r.Raw), true));
            StandInServer.Route(app, s, "GET", "identity/login", r => Page(r, Query(r), null));
            StandInServer.Route(app, s, "POST", "identity/connect/token", Token);
        }

        private static Dictionary<string, string> Form(string raw) => QueryHelpers.ParseQuery(raw).ToDictionary(p => p.Key, p => p.Value.ToString());

        private static Dictionary<string, string> Query(Req r) => r.Http.Request.Query.ToDictionary(p => p.Key, p => p.Value.ToString());

        private static string Get(Dictionary<string, string> p, string key) => p.TryGetValue(key, out var v) ? v : null;

        private static JObject Client(Store s, string id) => s.Seed["Clients"].Children<JObject>().FirstOrDefault(c => c.S("ClientId") == id);

        private static string Random() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

        private static Res Authorize(Req r, Dictionary<string, string> p, bool posted)
        {
            var redirect = Get(p, "redirect_uri");
            if (Client(r.Store, Get(p, "client_id")) == null || string.IsNullOrEmpty(redirect))
            {
                return new Res { Status = 400, Type = "text/html; charset=utf-8", Body = "<!DOCTYPE html><html><body><p id=\"error\">Unknown client_id or missing redirect_uri.</p></body></html>" };
            }
            if (!posted)
            {
                return Page(r, p, null);
            }
            var user = r.Store.Users.FirstOrDefault(u => string.Equals(u.S("UserLogin"), Get(p, "username")?.Trim(), StringComparison.OrdinalIgnoreCase) && u.S("_Password") == Get(p, "password"));
            if (user == null)
            {
                return Page(r, p, "Incorrect user or password.");
            }
            var code = Random();
            r.Store.Codes[code] = (user.I("Id") ?? 0, Get(p, "nonce"), Get(p, "client_id"));
            // Both code and id_token come back whatever response_type asks for, since this stub
            // never reads response_type, while an OpenID Connect server returns only what
            // response_type names.
            var values = new Dictionary<string, string>
            {
                ["code"] = code, ["id_token"] = IdToken(r, user, Get(p, "client_id"), Get(p, "nonce")),
                ["scope"] = Get(p, "scope") ?? "", ["state"] = Get(p, "state") ?? "", ["session_state"] = Random()
            };
            var query = string.Join("&", values.Select(v => v.Key + "=" + Uri.EscapeDataString(v.Value)));
            var separator = Get(p, "response_mode") == "query" ? (redirect.Contains('?') ? "&" : "?") : "#";
            return new Res { Status = 302, Location = redirect + separator + query };
        }

        /// <summary>The login form; it posts back to the authorize endpoint with the authorize parameters hidden.</summary>
        private static Res Page(Req r, Dictionary<string, string> p, string error)
        {
            string H(string v) => WebUtility.HtmlEncode(v ?? "");
            var html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\">");
            html.Append($"<title>Sign in</title></head><body><h1>{H(r.Store.Company.S("Name"))}</h1>");
            html.Append($"<form method=\"post\" action=\"{H(r.Http.Request.PathBase + "/identity/connect/authorize")}\">");
            if (error != null)
            {
                html.Append($"<p id=\"error\" class=\"error\">{H(error)}</p>");
            }
            html.Append($"<label>User <input id=\"username\" name=\"username\" value=\"{H(Get(p, "username"))}\" autocomplete=\"username\"></label><br>");
            html.Append("<label>Password <input id=\"password\" name=\"password\" type=\"password\"></label><br>");
            foreach (var v in p.Where(v => v.Key != "username" && v.Key != "password"))
            {
                html.Append($"<input type=\"hidden\" name=\"{H(v.Key)}\" value=\"{H(v.Value)}\">");
            }
            html.Append("<button type=\"submit\">Sign in</button></form></body></html>");
            return new Res { Type = "text/html; charset=utf-8", Body = html.ToString() };
        }

        private static long Unix(DateTime d) => new DateTimeOffset(d).ToUnixTimeSeconds();

        private static string IdToken(Req r, JObject user, string clientId, string nonce)
        {
            var now = DateTime.UtcNow;
            return r.Store.Jwt(new JObject
            {
                ["iss"] = r.Base + "identity", ["aud"] = clientId, ["sub"] = user.S("Id"), ["name"] = user.S("UserName"),
                ["email"] = user.S("Email"), ["nonce"] = nonce, ["iat"] = Unix(now), ["exp"] = Unix(now.AddMinutes(5))
            });
        }

        private static Res Error(string error) => Res.Ok(new { error }, 400);

        private static Res Token(Req r)
        {
            var s = r.Store;
            var p = Form(r.Raw);
            string id = Get(p, "client_id"), secret = Get(p, "client_secret");
            string auth = r.Http.Request.Headers.Authorization;
            if (auth != null && auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim()));
                id = Uri.UnescapeDataString(pair.Substring(0, Math.Max(0, pair.IndexOf(':'))));
                secret = Uri.UnescapeDataString(pair.Substring(pair.IndexOf(':') + 1));
            }
            var client = Client(s, id);
            if (client == null || client.S("Secret") != secret)
            {
                return Error("invalid_client");
            }
            JObject user, actor;
            string idToken = null;
            switch (Get(p, "grant_type"))
            {
                case "authorization_code":
                    var code = Get(p, "code") ?? "";
                    if (!s.Codes.Remove(code, out var granted))
                    {
                        return Error("invalid_grant");
                    }
                    user = actor = s.User(granted.UserId);
                    idToken = IdToken(r, user, id, granted.Nonce);
                    break;
                case "refresh_token":
                    if (!s.RefreshTokens.TryGetValue(Get(p, "refresh_token") ?? "", out var actorId))
                    {
                        return Error("invalid_grant");
                    }
                    actor = user = s.User(actorId);
                    var delegated = J.Int(Get(p, "delegated_user"));
                    if (delegated != null && delegated != actorId)
                    {
                        if (!Api.Delegations(s, actorId).Any(d => d.I("ImpersonatedUserId") == delegated))
                        {
                            return Error("invalid_grant");
                        }
                        user = s.User(delegated.Value);
                    }
                    break;
                default:
                    return Error("unsupported_grant_type");
            }
            var now = DateTime.UtcNow;
            var expires = now.AddSeconds(s.TokenLifetimeSeconds);
            // The scope claim is fixed here whatever scope the client asked for at authorize time,
            // while an OpenID Connect server grants from the requested scopes.
            var claims = new JObject
            {
                ["iss"] = r.Base + "identity", ["aud"] = "mobile_api", ["client_id"] = id, ["sub"] = user.S("Id"), ["idm"] = user.S("IdMaster"),
                ["name"] = user.S("UserLogin"), ["scope"] = new JArray("openid", "profile", "offline_access", "mobile_api"),
                ["iat"] = Unix(now), ["nbf"] = Unix(now), ["exp"] = Unix(expires), ["jti"] = Random()
            };
            if (user != actor)
            {
                claims["act"] = new JObject { ["sub"] = actor.S("Id") };
            }
            var access = s.Jwt(claims);
            s.AccessTokens[access] = new Grant { UserId = user.I("Id") ?? 0, ActorId = actor.I("Id") ?? 0, Expires = expires };
            var refresh = Random();
            s.RefreshTokens[refresh] = actor.I("Id") ?? 0;
            return Res.Ok(new
            {
                access_token = access, token_type = "Bearer", expires_in = s.TokenLifetimeSeconds, refresh_token = refresh,
                id_token = idToken, scope = "openid profile offline_access mobile_api"
            });
        }
    }
}
