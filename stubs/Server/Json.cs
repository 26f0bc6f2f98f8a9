// Stand-in for the company's mobile API, sign-in server and maps calls: lenient JSON, query and date helpers.
// Bodies are Newtonsoft JObjects read without date conversion, so stored values come back as they were sent.
using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galdetec.StandIn
{
    public static class J
    {
        public static readonly CultureInfo Es = new CultureInfo("es-ES");

        /// <summary>Parses JSON text; anything that is not JSON gives null.</summary>
        public static JToken Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            try
            {
                using var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal };
                return JToken.ReadFrom(reader);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static JToken G(this JObject o, string name) => o?.GetValue(name, StringComparison.OrdinalIgnoreCase);

        public static string S(this JObject o, string name)
        {
            var t = o.G(name);
            if (t == null || t.Type == JTokenType.Null)
            {
                return null;
            }
            return t is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : t.ToString(Formatting.None);
        }

        public static int? I(this JObject o, string name) => Int(o.S(name));

        public static decimal? D(this JObject o, string name) => decimal.TryParse(o.S(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;

        public static bool B(this JObject o, string name) => bool.TryParse(o.S(name), out var b) && b;

        public static DateTime? T(this JObject o, string name)
        {
            var t = o.G(name);
            return t?.Type == JTokenType.Date ? ((DateTime)t).ToUniversalTime() : Date(o.S(name));
        }

        public static JArray A(this JObject o, string name) => o.G(name) as JArray ?? new JArray();

        public static int? Int(string s) => decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : null;

        /// <summary>Sets a property, replacing one of the same name in any letter case.</summary>
        public static JObject Set(this JObject o, string name, object value)
        {
            var token = value as JToken ?? (value == null ? JValue.CreateNull() : JToken.FromObject(value));
            var p = o.Properties().FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (p != null)
            {
                p.Value = token;
            }
            else
            {
                o[name] = token;
            }
            return o;
        }

        /// <summary>Copies every property of the body onto the stored object (arrays are replaced).</summary>
        public static void Apply(this JObject o, JObject body, params string[] skip)
        {
            foreach (var p in body.Properties().Where(p => !skip.Contains(p.Name, StringComparer.OrdinalIgnoreCase)))
            {
                o.Set(p.Name, p.Value.DeepClone());
            }
        }

        /// <summary>A copy without the server's own "_" fields.</summary>
        public static JObject Out(this JObject o)
        {
            var c = (JObject)o.DeepClone();
            foreach (var p in c.Properties().Where(p => p.Name.StartsWith("_")).ToList())
            {
                p.Remove();
            }
            return c;
        }

        /// <summary>ISO dates (a '+' that arrived as a space is put back), or the culture formats the app sends.</summary>
        public static DateTime? Date(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return null;
            }
            s = Regex.Replace(s.Trim(), @"^(\d{4}-\d\d-\d\dT[\d:.]+) (\d\d:?\d\d)$", "$1+$2");
            var styles = DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal;
            foreach (var c in new[] { CultureInfo.InvariantCulture, Es, new CultureInfo("en-GB") })
            {
                if (DateTime.TryParse(s, c, styles, out var d))
                {
                    return d;
                }
            }
            return null;
        }

        public static string Money(decimal? amount, JObject currency) =>
            (amount ?? 0).ToString("N" + (currency?.I("decimalNumbers") ?? 2), Es);
    }
}
