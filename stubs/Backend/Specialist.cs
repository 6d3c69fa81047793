// The specialist finder: the loyalty server's practice search around a point (data/practices.json,
// practices with coordinates, in the fields the app reads), and the Google geocoding stand-in under
// /google-maps (the host points Api.FindYourSpecialist.GOOGLE_MAPS_BASE_URL here), answering from
// the cities and ZIP codes of data/places.json and the street addresses of the practices.
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace TalroNor.Backend;

public static partial class Server
{
    static void MapSpecialist(WebApplication app, Store store)
    {
        app.MapGet("/api/rest/find-a-specialist/search", (HttpRequest r) =>
        {
            if (Auth(r, store) == null) return NotSignedIn();
            var q = r.Query;
            if (!Number(q["latitude"], out var lat) || !Number(q["longitude"], out var lng))
                return Errors(400, ("latitude", "INVALID_LOCATION", "A latitude and a longitude are required."));
            if (!Number(q["radius"], out var radius) || radius <= 0)
                return Errors(400, ("radius", "INVALID_RADIUS", "The radius must be a number of miles above 0."));
            string specialty = q["specialty"], doctor = q["doctorName"], zip = q["zipToSortBy"];
            // Inside the radius, the practices of the ZIP code sorted by (if any) first, then the nearest.
            var found = store.Seed("practices.json").AsArray()
                .Select(p => (p, miles: Miles(lat, lng, (double)p["Latitude"], (double)p["Longitude"])))
                .Where(x => x.miles <= radius)
                .Where(x => string.IsNullOrEmpty(specialty) || string.Equals((string)x.p["Specialty"], specialty, StringComparison.OrdinalIgnoreCase))
                .Where(x => string.IsNullOrEmpty(doctor) || x.p["Specialists"].AsArray().Any(n => ((string)n).Contains(doctor, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(x => string.IsNullOrEmpty(zip) || (string)x.p["Zip"] != zip).ThenBy(x => x.miles).ToList();
            var skip = int.TryParse(q["skip"], out var s) && s > 0 ? s : 0;
            var take = int.TryParse(q["take"], out var t) && t > 0 ? t : 100;
            var results = new JsonArray(found.Skip(skip).Take(take).Select(x =>
            {
                var p = x.p.DeepClone();
                p["Distance"] = Math.Round(x.miles, 2);
                return p;
            }).ToArray());
            return Results.Json(new JsonObject { ["TotalCount"] = found.Count, ["Results"] = results });
        });

        // Geocoding as Google answers it (status OK or ZERO_RESULTS; REQUEST_DENIED without a key):
        // a practice's street address (alone or followed by its city) the practice's point, a ZIP
        // code its point, a city ("Austin, TX" or "Austin") the middle of its ZIP codes.
        app.MapMethods("/google-maps/maps/api/geocode/json", new[] { "GET", "POST" }, (string address, string key) =>
        {
            if (string.IsNullOrEmpty(key))
                return Results.Json(new { results = new object[0], status = "REQUEST_DENIED", error_message = "You must use an API key to authenticate each request." });
            var words = Words(address);
            var places = store.Seed("places.json").AsArray();
            var found = store.Seed("practices.json").AsArray()
                .Where(p => words == Words((string)p["Address"]) || words.StartsWith(Words((string)p["Address"]) + " "))
                .Select(p => Place($"{p["Address"]}, {p["City"]}, {p["State"]} {p["Zip"]}", "street_address",
                    new JsonNode[] { new JsonObject { ["lat"] = (double)p["Latitude"], ["lng"] = (double)p["Longitude"] } }))
                .Concat(places.Where(p => words.Split(' ').Contains((string)p["zip"]))
                    .Select(p => Place($"{p["city"]}, {p["state"]} {p["zip"]}", "postal_code", new[] { p })))
                .Concat(places.GroupBy(p => $"{p["city"]}, {p["state"]}")
                    .Where(g => words == Words(g.Key) || words == Words((string)g.First()["city"]))
                    .Select(g => Place(g.Key, "locality", g.ToArray())))
                .ToArray();
            return Results.Json(new { results = found, status = found.Length > 0 ? "OK" : "ZERO_RESULTS" });
        });
    }

    static bool Number(string text, out double value) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static string Words(string text) => Regex.Replace((text ?? "").ToLowerInvariant(), "[^a-z0-9]+", " ").Trim();

    static object Place(string name, string type, JsonNode[] points) => new
    {
        formatted_address = name + ", USA",
        geometry = new { location = new { lat = Math.Round(points.Average(p => (double)p["lat"]), 6), lng = Math.Round(points.Average(p => (double)p["lng"]), 6) } },
        types = new[] { type }
    };

    /// <summary>Great-circle distance in miles.</summary>
    static double Miles(double lat1, double lng1, double lat2, double lng2)
    {
        double Rad(double degrees) => degrees * Math.PI / 180;
        var h = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
        return 3958.8 * 2 * Math.Asin(Math.Sqrt(h));
    }
}
