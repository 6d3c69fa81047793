// The loyalty server's promotions (offers) and what earns points: the promotions' tiles by status
// (ACTIVE, UPCOMING or ENDED by their dates), each promotion's website pages, the content manager's
// texts (en|promotool|website|{overview|rules|faqs}|{promoId}), the portal's file system (tile
// images, asked for with the session token as jwt) and how complete a participant's profile is.
// Promotions, texts and files are seeded in data/promotions.json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TalroNor.Backend;

public record PromotionPage(string PageName, string StatusTypeCode);

public record Promotion(int PromoId, string PromoName, string TileTitle, DateTime StartDate, DateTime? EndDate,
    string TileBackgroundFilename, List<PromotionPage> Pages)
{
    public string Status => StartDate > DateTime.Now ? "UPCOMING" : EndDate < DateTime.Today ? "ENDED" : "ACTIVE";
}

public static partial class Server
{
    static readonly JsonSerializerOptions Web = new(JsonSerializerDefaults.Web);

    static void MapOffers(WebApplication app, Store store)
    {
        List<Promotion> Promotions() => store.Seed("promotions.json")["promotions"].Deserialize<List<Promotion>>(Web);

        // sort is "property,asc|desc"; page and size count from 1.
        app.MapGet("/api/rest/promotions/tiles", (HttpRequest r, string status, int? page, int? size, string sort) =>
        {
            if (Auth(r, store) == null) return NotSignedIn();
            var order = (sort ?? "startDate,desc").Split(',');
            Func<Promotion, object> key = order[0] switch
            {
                "startDate" => p => p.StartDate, "endDate" => p => p.EndDate, "promoName" => p => p.PromoName, "promoId" => p => p.PromoId, _ => null
            };
            var ascending = order.Length < 2 || order[1] == "asc";
            if (key == null || (!ascending && order[1] != "desc"))
                return Errors(400, ("sort", "INVALID_SORT", "The list cannot be sorted so."));
            if (page < 1 || size < 1)
                return Errors(400, ("page", "INVALID_PAGE", "Page and size start at 1."));
            var all = Promotions().Where(p => status == null || p.Status == status).ToList();
            var sorted = ascending ? all.OrderBy(key) : all.OrderByDescending(key);
            int pageNum = page ?? 1, pageSize = size ?? 10, pages = (all.Count + pageSize - 1) / pageSize;
            var items = sorted.Skip((pageNum - 1) * pageSize).Take(pageSize).Select(p => new { p.PromoId, p.PromoName, p.StartDate, p.EndDate, p.TileTitle, p.TileBackgroundFilename });
            return Results.Json(new { totalPages = pages, lastPage = pageNum >= pages, items });
        });

        app.MapGet("/api/rest/promotions/{promoId:int}/website", (HttpRequest r, int promoId) =>
        {
            if (Auth(r, store) == null) return NotSignedIn();
            var promotion = Promotions().FirstOrDefault(p => p.PromoId == promoId);
            return promotion == null ? Errors(404, ("promoId", "NOT_FOUND", "There is no such promotion."))
                : Results.Json(promotion.Pages);
        });

        // The content manager: a text by its path (segments joined by '|', written %7C by the app).
        app.MapGet("/api/rest/content/{path}", (HttpRequest r, string path) =>
        {
            if (Auth(r, store) == null) return NotSignedIn();
            var value = store.Seed("promotions.json")["content"][path]?.ToString();
            return value == null ? Errors(404, ("path", "NOT_FOUND", "There is no content at this path.")) : Results.Json(new { path, value });
        });

        // The app writes this address with a doubled slash after the host ({BASE}//api/rest/...).
        app.MapGet("/api/rest/filesystem/{folder}/{file}", (string folder, string file, string jwt) =>
        {
            if (store.ByToken(jwt) == null) return NotSignedIn();
            var data = store.Seed("promotions.json")["files"][folder + "/" + file]?.ToString();
            return data == null ? Errors(404, ("file", "NOT_FOUND", "There is no such file."))
                : Results.Text(data, file.EndsWith(".svg") ? "image/svg+xml" : "application/octet-stream");
        });

        // What share of the profile is filled: names, e-mail, phone, ZIP code, date of birth, gender
        // and the five "more about me" questions (PROFQ{n}_*, answered when one holds a value).
        app.MapGet("/api/rest/participants/{paxId}/profile-completed-validation", (HttpRequest r, string paxId) => Own(r, store, paxId, p =>
        {
            var filled = new[] { p.FirstName, p.LastName, p.Email, p.Phones.FirstOrDefault()?.Phone, p.Addresses.FirstOrDefault()?["zip"]?.ToString(), Attr(p, "DOB"), Attr(p, "Gender") }
                .Count(v => !string.IsNullOrWhiteSpace(v))
                + Enumerable.Range(1, 5).Count(q => p.Attributes.Any(a => a.Name.StartsWith($"PROFQ{q}_") && !string.IsNullOrWhiteSpace(a.Data) && a.Data != "false"));
            return Results.Json(filled * 100 / 12);
        }));
    }
}
