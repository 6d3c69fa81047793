// A patient's activity on the loyalty server: the activity headers of a date range (each a date,
// a type and the link to its detail) and the treatment detail they link to. The gallery reads the
// treatment dates and a merged photo's treatment; the activity summary reads the same. Headers come
// from every Activity* method of Server (a participant's entries of one kind); other areas add theirs.
using System.Globalization;
using System.Reflection;
using System.Text.Json.Nodes;

namespace TalroNor.Backend;

/// <summary>A treatment visit: its date and its detail as the detail link answers it
/// (hcpName, recorder, treatmentLineItems, promotionAwards, redeemedCertificates).</summary>
public class Treatment
{
    public long Id { get; set; }
    public DateTime Date { get; set; }
    public JsonObject Detail { get; set; }
}

/// <summary>One activity header: Href is the detail's path under /api/rest.</summary>
public record ActivityHeader(DateTime Date, string Type, string Href);

public partial class Participant
{
    /// <summary>Null until seeded from treatments.json ("participants", by e-mail) on first use.</summary>
    public List<Treatment> Treatments { get; set; }
}

public static partial class Server
{
    static void MapGallery(WebApplication app, Store store)
    {
        var sources = typeof(Server).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .Where(m => m.Name.StartsWith("Activity") && m.ReturnType == typeof(IEnumerable<ActivityHeader>)).ToList();

        app.MapGet("/api/rest/patients/{paxId}/activity-headers", (HttpRequest r, string paxId) => Own(r, store, paxId, p =>
        {
            if (!Day(r.Query["start-date"], out var start) || !Day(r.Query["end-date"], out var end))
                return Errors(400, ("start-date", "INVALID_DATE", "Dates must be given as yyyy-MM-dd."));
            var headers = sources.SelectMany(m => (IEnumerable<ActivityHeader>)m.Invoke(null, new object[] { store, p }))
                .Where(h => h.Date.Date >= start && h.Date.Date <= end).OrderByDescending(h => h.Date).ToList();
            // Without page and size the whole range is one page.
            var size = int.TryParse(r.Query["size"], out var s) && s > 0 ? s : Math.Max(1, headers.Count);
            var page = int.TryParse(r.Query["page"], out var n) && n > 0 ? n : 1;
            var items = headers.Skip((page - 1) * size).Take(size)
                .Select(h => new { date = h.Date.ToString("yyyy-MM-dd"), type = h.Type, links = new[] { new { href = h.Href } } });
            return Results.Json(new { lastPage = page * size >= headers.Count, totalItems = headers.Count, items });
        }));

        app.MapGet("/api/rest/treatments/{id}", (HttpRequest r, long id) => Own(r, store, "~", p =>
        {
            var treatment = SeedTreatments(store, p).FirstOrDefault(t => t.Id == id);
            if (treatment == null) return Errors(404, ("id", "NOT_FOUND", "No such treatment."));
            var detail = (JsonObject)treatment.Detail.DeepClone();
            detail["id"] = treatment.Id;
            return Results.Text(detail.ToJsonString(), "application/json");
        }));
    }

    static IEnumerable<ActivityHeader> ActivityTreatments(Store store, Participant p)
        => SeedTreatments(store, p).Select(t => new ActivityHeader(t.Date, "TREATMENT", $"/treatments/{t.Id}?include-awards=true")).ToList();

    /// <summary>The participant's treatments (call under lock); the seed's daysAgo dates them from
    /// the day they are first asked for, and its awards expire a year after the treatment.</summary>
    static List<Treatment> SeedTreatments(Store store, Participant p)
    {
        if (p.Treatments != null) return p.Treatments;
        p.Treatments = new();
        var seed = store.Seed("treatments.json")["participants"]?[p.Email?.ToLowerInvariant() ?? ""]?.AsArray() ?? new JsonArray();
        foreach (var visit in seed.Select(v => (JsonObject)v.DeepClone()))
        {
            var date = DateTime.Today.AddDays(-(int)visit["daysAgo"]);
            visit.Remove("daysAgo");
            foreach (var award in visit["treatmentLineItems"].AsArray().Concat(visit["promotionAwards"]?.AsArray() ?? new()).Select(i => i["award"]).Where(a => a != null))
                award["expirationDate"] = date.AddYears(1).ToString("yyyy-MM-dd");
            p.Treatments.Add(new Treatment { Id = ++store.LastId, Date = date, Detail = visit });
        }
        store.Save();
        return p.Treatments;
    }

    static bool Day(string text, out DateTime day)
        => DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day);
}
