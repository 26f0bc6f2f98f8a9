// Stand-in for the Google Maps calls GoogleMapsService makes (places autocomplete and directions), answered from the
// seed's "Places"; distances are great-circle distances between their coordinates.
using System.Globalization;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Galdetec.StandIn
{
    public static class Maps
    {
        public static void Map(WebApplication app, Store s)
        {
            StandInServer.Route(app, s, "GET", "maps/api/place/autocomplete/json", r =>
            {
                var input = r.Q("input") ?? "";
                var found = Places(s).Where(p => Index(p.S("Name"), input) >= 0).Take(5).Select(p => new JObject
                {
                    ["description"] = p.S("Name"), ["place_id"] = p.S("Id"), ["id"] = p.S("Id"), ["reference"] = p.S("Id"),
                    ["matched_substrings"] = new JArray(new JObject { ["offset"] = Index(p.S("Name"), input), ["length"] = input.Length }),
                    ["types"] = new JArray("locality", "political", "geocode")
                }).ToList();
                return Res.Ok(new { predictions = found, status = found.Count > 0 ? "OK" : "ZERO_RESULTS" });
            });
            StandInServer.Route(app, s, "GET", "maps/api/directions/json", r =>
            {
                var names = new[] { r.Q("origin") }.Concat((r.Q("waypoints") ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).Where(w => !w.StartsWith("optimize:"))).Append(r.Q("destination"));
                var points = names.Select(n => Find(s, n)).ToList();
                if (points.Any(p => p == null))
                {
                    return Res.Ok(new { geocoded_waypoints = new JArray(), routes = new JArray(), status = "NOT_FOUND" });
                }
                var legs = new JArray();
                for (var i = 0; i + 1 < points.Count; i++)
                {
                    var meters = (int)Math.Round(Distance(points[i], points[i + 1]));
                    JObject Loc(JObject p) => new JObject { ["lat"] = p.D("Lat"), ["lng"] = p.D("Lng") };
                    var distance = new JObject { ["text"] = (meters / 1000m).ToString("0.#", CultureInfo.InvariantCulture) + " km", ["value"] = meters };
                    var duration = new JObject { ["text"] = meters / 1200 + " mins", ["value"] = meters / 20 };
                    legs.Add(new JObject
                    {
                        ["distance"] = distance, ["duration"] = duration, ["start_address"] = points[i].S("Name"), ["end_address"] = points[i + 1].S("Name"),
                        ["start_location"] = Loc(points[i]), ["end_location"] = Loc(points[i + 1]),
                        ["steps"] = new JArray(new JObject
                        {
                            ["distance"] = distance.DeepClone(), ["duration"] = duration.DeepClone(), ["start_location"] = Loc(points[i]), ["end_location"] = Loc(points[i + 1]),
                            ["polyline"] = new JObject { ["points"] = Encode(points.Skip(i).Take(2)) }, ["travel_mode"] = "DRIVING"
                        })
                    });
                }
                var bounds = new JObject
                {
                    ["northeast"] = new JObject { ["lat"] = points.Max(p => p.D("Lat")), ["lng"] = points.Max(p => p.D("Lng")) },
                    ["southwest"] = new JObject { ["lat"] = points.Min(p => p.D("Lat")), ["lng"] = points.Min(p => p.D("Lng")) }
                };
                var route = new JObject
                {
                    ["bounds"] = bounds, ["legs"] = legs, ["overview_polyline"] = new JObject { ["points"] = Encode(points) },
                    ["summary"] = string.Join(" - ", points.Select(p => p.S("Name"))), ["warnings"] = new JArray(), ["waypoint_order"] = new JArray(Enumerable.Range(0, points.Count - 2))
                };
                return Res.Ok(new { geocoded_waypoints = new JArray(), routes = new JArray(route), status = "OK" });
            });
        }

        private static IEnumerable<JObject> Places(Store s) => s.Seed["Places"].Children<JObject>();

        private static int Index(string text, string part) =>
            CultureInfo.InvariantCulture.CompareInfo.IndexOf(text ?? "", part ?? "", CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);

        /// <summary>The place named exactly, else the first whose name contains the text or the text's first part.</summary>
        private static JObject Find(Store s, string name)
        {
            name = name?.Trim() ?? "";
            return name.Length == 0 ? null : Places(s).FirstOrDefault(p => Index(p.S("Name"), name) == 0 && p.S("Name").Length == name.Length)
                ?? Places(s).FirstOrDefault(p => Index(p.S("Name"), name) >= 0 || Index(p.S("Name"), name.Split(',')[0].Trim()) >= 0);
        }

        private static double Distance(JObject a, JObject b)
        {
            double R(decimal? d) => (double)(d ?? 0) * Math.PI / 180;
            double lat1 = R(a.D("Lat")), lat2 = R(b.D("Lat")), dLat = lat2 - lat1, dLng = R(b.D("Lng")) - R(a.D("Lng"));
            var h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * 6371000 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }

        /// <summary>Google's encoded polyline of the points.</summary>
        private static string Encode(IEnumerable<JObject> points)
        {
            var text = new StringBuilder();
            long lastLat = 0, lastLng = 0;
            void Add(long v)
            {
                v = v < 0 ? ~(v << 1) : v << 1;
                for (; v >= 0x20; v >>= 5)
                {
                    text.Append((char)((0x20 | (v & 0x1f)) + 63));
                }
                text.Append((char)(v + 63));
            }
            foreach (var p in points)
            {
                long lat = (long)Math.Round((p.D("Lat") ?? 0) * 100000), lng = (long)Math.Round((p.D("Lng") ?? 0) * 100000);
                Add(lat - lastLat);
                Add(lng - lastLng);
                lastLat = lat;
                lastLng = lng;
            }
            return text.ToString();
        }
    }
}
