// Stand-in for the Google Maps calls the app makes (places autocomplete, directions and the static route map), answered
// from the seed's "Places"; distances are great-circle distances between their coordinates.
using System.Globalization;
using System.IO.Compression;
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
                // Google accepts a leading "optimize:true" in waypoints to ask for a reordered
                // route. This stub drops that entry and never reorders, so waypoint_order is
                // always 0, 1, … up to the waypoint count, where Google would give the optimized
                // order.
                var names = new[] { r.Q("origin") }.Concat((r.Q("waypoints") ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).Where(w => !w.StartsWith("optimize:"))).Append(r.Q("destination"));
                var points = names.Select(n => Find(s, n)).ToList();
                if (points.Any(p => p == null))
                {
                    return Res.Ok(new { geocoded_waypoints = new JArray(), routes = new JArray(), status = "NOT_FOUND" });
                }
                var legs = new JArray();
                for (var i = 0; i + 1 < points.Count; i++)
                {
                    // Leg distances are straight great-circle lengths between the seed
                    // coordinates, not road distances as Google gives. For example, points 12,000
                    // m apart give "12 km" with value 12000.
                    var meters = (int)Math.Round(Distance(points[i], points[i + 1]));
                    JObject Loc(JObject p) => new JObject { ["lat"] = p.D("Lat"), ["lng"] = p.D("Lng") };
                    var distance = new JObject { ["text"] = (meters / 1000m).ToString("0.#", CultureInfo.InvariantCulture) + " km", ["value"] = meters };
                    // Durations assume a fixed 20 m/s, where Google uses travel times over roads.
                    // For example, 12,000 m gives value 600 seconds and text "10 mins". Because of
                    // integer division, legs under 1,200 m read "0 mins".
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
                // geocoded_waypoints is always empty here, while Google returns one entry for the
                // origin, each waypoint and the destination.
                return Res.Ok(new { geocoded_waypoints = new JArray(), routes = new JArray(route), status = "OK" });
            });
            MapStatic(app, s);
        }

        /// <summary>
        /// The static map: a PNG of the size asked for (at its scale) with the encoded path drawn on white, fitted to the image.
        /// </summary>
        private static void MapStatic(WebApplication app, Store s)
        {
            StandInServer.Route(app, s, "GET", "maps/api/staticmap", r =>
            {
                // Google requires size; this stub falls back to 420x500 when it is missing.
                var size = (r.Q("size") ?? "420x500").Split('x');
                int scale = J.Int(r.Q("scale")) ?? 1, width = (J.Int(size[0]) ?? 420) * scale, height = (J.Int(size.ElementAtOrDefault(1)) ?? 500) * scale;
                // "enc:" comes last in the path and the encoded line may itself hold '|'.
                var path = r.Q("path") ?? "";
                // Only the encoded points of the path are used. Its color and weight, markers,
                // center and zoom are ignored, and the line is always drawn in dark blue on plain
                // white rather than over map imagery as Google does.
                var points = path.Contains("enc:") ? Decode(path.Substring(path.IndexOf("enc:") + 4)) : new List<(double Lat, double Lng)>();
                var pixels = Enumerable.Repeat((byte)255, width * height * 3).ToArray();
                if (points.Count > 0)
                {
                    double minLat = points.Min(p => p.Lat), maxLat = points.Max(p => p.Lat), minLng = points.Min(p => p.Lng), maxLng = points.Max(p => p.Lng);
                    var k = Math.Min((width - 40) / Math.Max(maxLng - minLng, 1e-6), (height - 40) / Math.Max(maxLat - minLat, 1e-6));
                    (double X, double Y) P((double Lat, double Lng) p) => (20 + (p.Lng - minLng) * k, height - 20 - (p.Lat - minLat) * k);
                    for (var i = 0; i < points.Count; i++)
                    {
                        var (a, b) = (P(points[i]), P(points[Math.Min(i + 1, points.Count - 1)]));
                        var steps = (int)Math.Max(Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y)) + 1;
                        for (var t = 0; t <= steps; t++)
                        {
                            int x = (int)(a.X + (b.X - a.X) * t / steps), y = (int)(a.Y + (b.Y - a.Y) * t / steps);
                            for (var d = -2 * scale; d <= 2 * scale; d++)
                            {
                                foreach (var (px, py) in new[] { (x + d, y), (x, y + d) })
                                {
                                    if (px >= 0 && py >= 0 && px < width && py < height)
                                    {
                                        pixels[(py * width + px) * 3] = 0;
                                        pixels[(py * width + px) * 3 + 1] = 0;
                                        pixels[(py * width + px) * 3 + 2] = 139;
                                    }
                                }
                            }
                        }
                    }
                }
                return new Res { Bytes = Png(width, height, pixels), Type = "image/png" };
            });
        }

        private static List<(double Lat, double Lng)> Decode(string text)
        {
            var points = new List<(double, double)>();
            int index = 0, lat = 0, lng = 0;
            int Next()
            {
                int result = 0, shift = 0, b;
                do
                {
                    b = text[index++] - 63;
                    result |= (b & 0x1f) << shift;
                    shift += 5;
                } while (b >= 0x20 && index < text.Length);
                return (result & 1) == 1 ? ~(result >> 1) : result >> 1;
            }
            while (index < text.Length)
            {
                lat += Next();
                if (index >= text.Length)
                {
                    break;
                }
                lng += Next();
                points.Add((lat / 100000.0, lng / 100000.0));
            }
            return points;
        }

        private static byte[] Png(int width, int height, byte[] rgb)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                for (var y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    z.Write(rgb, y * width * 3, width * 3);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            void Chunk(string type, byte[] data)
            {
                var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
                uint crc = 0xffffffff;
                foreach (var b in body)
                {
                    crc ^= b;
                    for (var i = 0; i < 8; i++)
                    {
                        crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
                    }
                }
                byte[] Be(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
                png.Write(Be((uint)data.Length));
                png.Write(body);
                png.Write(Be(~crc));
            }
            byte[] Be32(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
            Chunk("IHDR", Be32(width).Concat(Be32(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk("IDAT", raw.ToArray());
            Chunk("IEND", new byte[0]);
            return png.ToArray();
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
