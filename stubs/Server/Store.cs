// Stand-in for the company's mobile API, sign-in server and maps calls: the in-memory state, seeded from seed.json.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Galdetec.StandIn
{
    public sealed class Grant
    {
        public int UserId;
        public int ActorId;
        public DateTime Expires;
    }

    public sealed class Store
    {
        public readonly object Gate = new object();
        public JObject Seed { get; }
        public JObject Company => (JObject)Seed["Company"];
        public List<JObject> Users { get; } = new List<JObject>();
        /// <summary>Seconds an access token lives; tests may lower it to see refreshes and 401s.</summary>
        public int TokenLifetimeSeconds { get; set; }
        /// <summary>When the seed was loaded: the UpdatedAt of every master.</summary>
        public DateTime Started { get; }
        public Dictionary<string, Grant> AccessTokens { get; } = new Dictionary<string, Grant>();
        public Dictionary<string, int> RefreshTokens { get; } = new Dictionary<string, int>();
        public Dictionary<string, (int UserId, string Nonce, string ClientId)> Codes { get; } = new Dictionary<string, (int, string, string)>();
        public Dictionary<string, (byte[] Bytes, string Type)> Files { get; } = new Dictionary<string, (byte[], string)>();
        private readonly Dictionary<string, List<JObject>> _lists = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);
        private readonly byte[] _key = RandomNumberGenerator.GetBytes(32);
        private int _nextId;
        private DateTime _last;

        public Store(string seedPath)
        {
            Seed = (JObject)J.Parse(File.ReadAllText(seedPath));
            TokenLifetimeSeconds = Company.I("TokenLifetimeSeconds") ?? 3600;
            _nextId = Company.I("FirstId") ?? 1000;
            var start = Started = Now();
            foreach (var file in ((JObject)Seed["Files"]).Properties())
            {
                Files[file.Name] = (Convert.FromBase64String((string)file.Value), "image/png");
            }
            foreach (var master in ((JObject)Seed["Masters"]).Properties().SelectMany(p => p.Value.Children<JObject>()))
            {
                master.Set("UpdatedAt", start).Set("IsRemoved", master.B("IsRemoved"));
            }
            foreach (JObject u in Seed["Users"])
            {
                var profile = (JObject)Seed["ProfileDefaults"].DeepClone();
                profile.Apply(u, "Password");
                profile["_Password"] = u.S("Password");
                profile["Updatedat"] = start;
                Users.Add(profile);
            }
            foreach (JObject e in Seed["Expenses"] ?? new JArray())
            {
                var owner = User(e.I("_Owner") ?? 0);
                var expense = (JObject)e.DeepClone();
                expense["ExternalId"] = NewId().ToString();
                Api.EnrichExpense(this, expense, owner);
                List("Expenses").Add(expense);
                if (expense.I("Source") == 3 || expense.I("Source") == 4)
                {
                    // A card transaction or payment reaching the bank feed tells its owner.
                    Notify(owner.I("Id") ?? 0, "CardTransactionReceivedNotMatch", "Card transaction", expense.S("Provider"),
                        $"{expense.S("Provider")}: {expense.S("AmmountStr")}", int.Parse(expense.S("ExternalId")), "CardTransactionExternalId");
                }
            }
        }

        public int NewId() => ++_nextId;

        /// <summary>UTC now, strictly later than the previous value, so UpdatedAt orders every change.</summary>
        public DateTime Now()
        {
            var now = DateTime.UtcNow;
            _last = now > _last ? now : _last.AddTicks(1);
            return _last;
        }

        public List<JObject> List(string name)
        {
            if (!_lists.TryGetValue(name, out var list))
            {
                _lists[name] = list = new List<JObject>();
            }
            return list;
        }

        public IEnumerable<JObject> Masters(string name) => Seed["Masters"][name]?.Children<JObject>() ?? Enumerable.Empty<JObject>();

        public JObject Master(string name, int? id) => id == null ? null : Masters(name).FirstOrDefault(m => m.I("Id") == id);

        public JObject User(int id) => Users.FirstOrDefault(u => u.I("Id") == id);

        public JObject Currency(JObject owner, int? id = null) => Master("Currency", id ?? owner?.I("CurrencyId")) ?? Masters("Currency").First();

        public IEnumerable<JObject> Since(IEnumerable<JObject> items, string since, string firstSync = null)
        {
            var from = J.Date(since) ?? DateTime.MinValue;
            var first = string.Equals(firstSync, "true", StringComparison.OrdinalIgnoreCase);
            return items.Where(i => (i.T("UpdatedAt") ?? DateTime.MaxValue) > from && !(first && i.B("IsRemoved")));
        }

        public JObject Touch(JObject o) => o.Set("UpdatedAt", Now());

        /// <summary>Workflow approvers, step by step (seed field "_Approvers").</summary>
        public List<int> Approvers(int? workflowId) =>
            Master("Workflow", workflowId)?.A("_Approvers").Select(t => (int)t).ToList() ?? new List<int>();

        public void Notify(int userId, string action, string header, string title, string message, int elementId, string key)
        {
            var now = Now();
            List("Notifications").Add(new JObject
            {
                ["id"] = NewId(), ["header"] = header, ["title"] = title, ["message"] = message,
                ["isRead"] = false, ["isArchive"] = false, ["action"] = action, ["elementId"] = elementId,
                ["parameters"] = $"({{Key={key};Value={elementId};}})", ["created"] = now,
                ["UpdatedAt"] = now, ["IsRemoved"] = false, ["_Owner"] = userId
            });
        }

        public string StoreFile(byte[] bytes)
        {
            var id = NewId().ToString();
            var type = bytes.Length > 4 && bytes[0] == '%' && bytes[1] == 'P' ? "application/pdf"
                : bytes.Length > 3 && bytes[0] == 0x89 && bytes[1] == 'P' ? "image/png"
                : bytes.Length > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? "image/jpeg" : "application/octet-stream";
            Files[id] = (bytes, type);
            return id;
        }

        public string Jwt(JObject payload)
        {
            static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            var head = B64(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            var body = B64(Encoding.UTF8.GetBytes(payload.ToString(Newtonsoft.Json.Formatting.None)));
            return $"{head}.{body}.{B64(HMACSHA256.HashData(_key, Encoding.UTF8.GetBytes(head + "." + body)))}";
        }

        /// <summary>The grant behind a bearer token, or null when it is unknown or expired.</summary>
        public Grant Check(string token)
        {
            return token != null && AccessTokens.TryGetValue(token, out var g) && g.Expires > DateTime.UtcNow ? g : null;
        }
    }
}
