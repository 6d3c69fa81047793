// Rewards on the loyalty server: a participant's certificates (list, total, expiring), points
// balance (earned by treatments and bonuses) and redemption, the activity headers and details of
// bonuses, redemptions and purchases, and buying gift certificates (categories for sale, what is
// left to buy, initiate and cancel a purchase) with the portal's web checkout (/data/iframe.html
// and its /data/success.html). The card payment is a billing service that can't be had: it answers unpaid
// until POST /billing/{token}/paid says the purchase was paid, which completes it.
using System.Globalization;
using System.Net;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json.Nodes;

namespace TalroNor.Backend;

/// <summary>A certificate held by a participant: bought (Type PURCHASABLE, PurchaseToken set), redeemed
/// for points (PointsRedeemed) or awarded by a treatment's promotion. Status ACTIVE, or as seeded.</summary>
public class Certificate
{
    public int Id { get; set; }
    public string Code { get; set; }
    public int CategoryId { get; set; }
    public string CategoryCode { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public double Amount { get; set; }
    public string Type { get; set; }
    public DateTime IssuedDate { get; set; }
    public DateTime ExpirationDate { get; set; }
    public string Status { get; set; } = "ACTIVE";
    public int PointsRedeemed { get; set; }
    public double PurchasePrice { get; set; }
    public string PurchaseToken { get; set; }
}

public class PurchaseItem
{
    public double Amount { get; set; }
    public int CertificateCategoryId { get; set; }
    public int Quantity { get; set; }
}

/// <summary>A purchase from initiate-purchase: PENDING until paid (PAID) or cancelled (CANCELLED).</summary>
public class Purchase
{
    public string Token { get; set; }
    public long PaxId { get; set; }
    public List<PurchaseItem> Items { get; set; }
    public double Total { get; set; }
    public string Status { get; set; } = "PENDING";
    public DateTime Created { get; set; }
}

/// <summary>Bonus points, seeded from rewards.json ("participants", by e-mail).</summary>
public class Bonus
{
    public DateTime Date { get; set; }
    public string Description { get; set; }
    public int Amount { get; set; }
}

public partial class Participant
{
    public List<Certificate> Certificates { get; set; } = new();
    public List<Bonus> Bonuses { get; set; } = new();
    public bool RewardsSeeded { get; set; }
}

public partial class Store
{
    public List<Purchase> Purchases { get; set; } = new();
    public int LastCertificateId { get; set; } = 700000;

    /// <summary>Adds a certificate to the participant with a new id, and a new code when it has none (call under lock).</summary>
    public Certificate Issue(Participant p, Certificate c)
    {
        c.Id = ++LastCertificateId;
        c.Code ??= $"{c.CategoryCode?.Substring(0, Math.Min(3, c.CategoryCode.Length))}{Random.Shared.Next(100000, 999999)}".ToUpperInvariant();
        p.Certificates.Add(c);
        return c;
    }
}

public static partial class Server
{
    static void MapRewards(WebApplication app, Store store)
    {
        var rewards = store.Seed("rewards.json");
        Rewards.Seed = rewards;

        app.MapGet("/api/rest/participants/{paxId}/certificates", (HttpRequest r, string paxId, int? page, int? size) =>
            OwnRewards(r, store, paxId, p =>
            {
                int n = size ?? 100, at = Math.Max(1, page ?? 1);
                var all = p.Certificates.OrderByDescending(c => c.ExpirationDate).ToList();
                return Results.Json(new { totalItems = all.Count, items = all.Skip((at - 1) * n).Take(n).Select(Rewards.Json) });
            }));

        app.MapGet("/api/rest/participants/{paxId}/certificates-total", (HttpRequest r, string paxId) =>
            OwnRewards(r, store, paxId, p => Results.Json(p.Certificates.Count(Rewards.Active))));

        app.MapGet("/api/rest/participants/{paxId}/certificates-to-expiry", (HttpRequest r, string paxId, int? daysToExpiry) =>
            OwnRewards(r, store, paxId, p => Results.Json(p.Certificates.Count(c => Rewards.Active(c) && c.ExpirationDate <= DateTime.Today.AddDays(daysToExpiry ?? 30)))));

        app.MapGet("/api/rest/participants/{paxId}/points-balance", (HttpRequest r, string paxId, int? daysToExpity, int? daysSinceEarned) =>
            OwnRewards(r, store, paxId, p =>
            {
                int toExpiry = daysToExpity ?? 30, earned = daysSinceEarned ?? 30;
                var awards = Awards(store, p).Where(a => a.Expires >= DateTime.Today).ToList();
                return Results.Json(new
                {
                    paxId = p.PaxId, totalPoints = Balance(store, p),
                    pointsToExpiry = new[] { new { dateRange = $"{toExpiry}", pointsTotal = awards.Where(a => a.Expires <= DateTime.Today.AddDays(toExpiry)).Sum(a => a.Points) } },
                    pointsEarned = new[] { new { dateRange = $"{earned}", pointsTotal = awards.Where(a => a.Date >= DateTime.Today.AddDays(-earned)).Sum(a => a.Points) } }
                });
            }));

        // Points buy a reward certificate of the given type (a category code) and amount; the reply is the points left.
        app.MapPost("/api/rest/participants/{paxId}/points/redeem", (HttpRequest r, string paxId, JsonObject body) =>
            OwnRewards(r, store, paxId, p =>
            {
                var category = rewards["redemption"].AsArray().FirstOrDefault(c => string.Equals((string)c["code"], (string)body?["type"], StringComparison.OrdinalIgnoreCase));
                var amount = (int?)body?["amount"] ?? 0;
                if (category == null || !category["amounts"].AsArray().Any(a => (int)a == amount))
                    return Errors(400, ("amount", "INVALID_CERTIFICATE", "This certificate can't be redeemed."));
                var points = amount * (int)category["pointsPerDollar"];
                if (points > Balance(store, p))
                    return Errors(400, ("amount", "INSUFFICIENT_POINTS", "You don't have enough points for this certificate."));
                store.Issue(p, new Certificate
                {
                    CategoryId = (int)category["categoryId"], CategoryCode = (string)category["code"], Name = (string)category["name"],
                    Description = (string)category["description"], Amount = amount, Type = (string)category["type"], IssuedDate = DateTime.Today,
                    ExpirationDate = DateTime.Today.AddDays((int)category["expirationDays"]), PointsRedeemed = points
                });
                return Results.Json(Balance(store, p));
            }));

        const string activities = "/api/rest/patients/{paxId}/activities/";
        app.MapGet(activities + "point-redemptions", (HttpRequest r, string paxId, [FromQuery(Name = "activity-date")] DateTime day) =>
            OwnRewards(r, store, paxId, p => Results.Json(p.Certificates.Where(c => c.PointsRedeemed > 0 && c.IssuedDate == day.Date).Select(Rewards.Json))));
        app.MapGet(activities + "bonus-awards", (HttpRequest r, string paxId, [FromQuery(Name = "activity-date")] DateTime day) =>
            OwnRewards(r, store, paxId, p => Results.Json(p.Bonuses.Where(b => b.Date == day.Date)
                .Select(b => new { description = b.Description, amount = b.Amount, expirationDate = Rewards.Day(b.Date.AddYears(1)) }))));
        app.MapGet(activities + "certificate-purchases", (HttpRequest r, string paxId, [FromQuery(Name = "activity-date")] DateTime day) =>
            OwnRewards(r, store, paxId, p => Results.Json(p.Certificates.Where(c => c.PurchaseToken != null && c.IssuedDate == day.Date).Select(Rewards.Json))));

        app.MapGet("/api/rest/certificates/available-for-purchase", (HttpRequest r) =>
            Auth(r, store) == null ? NotSignedIn() : Results.Json(Rewards.OnSale()));

        app.MapGet("/api/rest/certificates/{paxId}/purchasable-certs-left", (HttpRequest r, string paxId, int categoryId) =>
            OwnRewards(r, store, paxId, p => Results.Json(Rewards.Left(p, categoryId))));

        app.MapPost("/api/rest/certificates/initiate-purchase/{paxId}", (HttpRequest r, string paxId, List<PurchaseItem> items) =>
            OwnRewards(r, store, paxId, p =>
            {
                if (items == null || items.Count == 0 || items.Any(i => i.Quantity < 1))
                    return Errors(400, ("quantity", "INVALID_QUANTITY", "Add at least one certificate to your cart."));
                double total = 0;
                foreach (var group in items.GroupBy(i => i.CertificateCategoryId))
                {
                    var category = Rewards.OnSale().FirstOrDefault(c => (int)c["certificateCategoryId"] == group.Key);
                    if (category == null || group.Any(i => !category["variants"].AsArray().Any(v => (double)v["amount"] == i.Amount)))
                        return Errors(400, ("certificateCategoryId", "NOT_FOR_SALE", "This certificate is not for sale."));
                    if (group.Sum(i => i.Quantity) > Rewards.Left(p, group.Key))
                        return Errors(400, ("quantity", "LIMIT_REACHED", "You can't buy that many of these certificates."));
                    total += group.Sum(i => i.Amount * i.Quantity) * Rewards.Price(category);
                }
                var purchase = new Purchase { Token = Guid.NewGuid().ToString("N"), PaxId = p.PaxId, Items = items, Total = Math.Round(total, 2), Created = DateTime.Now };
                store.Purchases.Add(purchase);
                return Results.Json(purchase.Token);
            }));

        app.MapPost("/api/rest/certificates/cancel-purchase/{token}", (HttpRequest r, string token) => Own(r, store, "~", p =>
        {
            var purchase = store.Purchases.FirstOrDefault(x => x.Token == token && x.PaxId == p.PaxId);
            if (purchase == null) return Errors(404, ("purchaseToken", "NOT_FOUND", "There is no such purchase."));
            if (purchase.Status == "PAID") return Errors(400, ("purchaseToken", "ALREADY_PAID", "This purchase is already paid."));
            purchase.Status = "CANCELLED";
            return Results.Json("CANCELLED");
        }));

        // The portal's checkout page; it sends a paid purchase on to the success page, which completes it in the app.
        app.MapGet("/data/iframe.html", (string url) => Rewards.Checkout(store, url, null));
        app.MapPost("/data/iframe.html", (string url) => Rewards.Checkout(store, url, "Your payment was declined: the card was not charged."));
        app.MapGet("/data/success.html", (string url) =>
            store.Purchases.Any(x => x.Token == url && x.Status == "PAID")
                ? Rewards.Page("Thank you", "<p>Your payment is complete. Your certificates are under Purchased.</p>")
                : Results.Redirect("/data/iframe.html?url=" + WebUtility.UrlEncode(url)));

        // Billing's answer that the purchase was paid: it issues the certificates bought.
        app.MapPost("/billing/{token}/paid", (string token) =>
        {
            lock (store)
            {
                var purchase = store.Purchases.FirstOrDefault(x => x.Token == token);
                var p = store.ById(purchase?.PaxId);
                if (p == null) return Errors(404, ("purchaseToken", "NOT_FOUND", "There is no such purchase."));
                if (purchase.Status != "PENDING") return Errors(409, ("purchaseToken", purchase.Status, "This purchase is " + purchase.Status.ToLowerInvariant() + "."));
                if (purchase.Items.GroupBy(i => i.CertificateCategoryId).Any(g => g.Sum(i => i.Quantity) > Rewards.Left(p, g.Key)))
                    return Errors(409, ("quantity", "LIMIT_REACHED", "These certificates can no longer be bought."));
                foreach (var item in purchase.Items)
                {
                    var category = Rewards.Category(item.CertificateCategoryId);
                    for (var i = 0; i < item.Quantity; i++)
                        store.Issue(p, new Certificate
                        {
                            CategoryId = item.CertificateCategoryId, CategoryCode = (string)category["certificateCategoryCode"],
                            Name = (string)category["certificateCategoryName"], Description = (string)category["certificateCategoryDesc"],
                            Amount = item.Amount, Type = (string)category["certificateCategoryType"], IssuedDate = DateTime.Today,
                            ExpirationDate = DateTime.Today.AddDays((int)category["defaultExpirationLengthDays"]),
                            PurchasePrice = Math.Round(item.Amount * Rewards.Price(category), 2), PurchaseToken = purchase.Token
                        });
                }
                purchase.Status = "PAID";
            }
            store.Save();
            return Results.Json("PAID");
        });
    }

    /// <summary>Own, with the participant's rewards seeded first.</summary>
    static IResult OwnRewards(HttpRequest r, Store store, string paxId, Func<Participant, IResult> action)
        => Own(r, store, paxId, p => { SeedRewards(store, p); return action(p); });

    /// <summary>On first use (call under lock): the certificates the participant's treatments' promotions
    /// awarded, and the certificates and bonuses rewards.json seeds for the participant's e-mail.</summary>
    static void SeedRewards(Store store, Participant p)
    {
        if (p.RewardsSeeded) return;
        p.RewardsSeeded = true;
        foreach (var t in SeedTreatments(store, p))
            foreach (var award in (t.Detail["promotionAwards"]?.AsArray() ?? new()).Where(a => (string)a["awardType"] == "CERTIFICATE"))
                store.Issue(p, new Certificate
                {
                    Code = (string)award["award"]["code"], Name = (string)award["promotion"]["name"], Amount = (double)award["award"]["amount"], Type = "PROMOTION",
                    IssuedDate = t.Date, ExpirationDate = DateTime.Parse((string)award["award"]["expirationDate"])
                });
        var seed = Rewards.Seed["participants"]?[p.Email?.ToLowerInvariant() ?? ""];
        foreach (var c in seed?["certificates"]?.AsArray() ?? new JsonArray())
            store.Issue(p, new Certificate
            {
                CategoryId = (int)c["categoryId"], CategoryCode = (string)c["categoryCode"], Name = (string)c["name"], Description = (string)c["description"],
                Amount = (double)c["amount"], Type = (string)c["type"], Status = (string)c["status"] ?? "ACTIVE",
                IssuedDate = DateTime.Today.AddDays(-(int)c["issuedDaysAgo"]), ExpirationDate = DateTime.Today.AddDays((int)c["expiresInDays"]),
                PointsRedeemed = (int?)c["pointsRedeemed"] ?? 0
            });
        foreach (var b in seed?["bonuses"]?.AsArray() ?? new JsonArray())
            p.Bonuses.Add(new Bonus { Date = DateTime.Today.AddDays(-(int)b["daysAgo"]), Description = (string)b["description"], Amount = (int)b["amount"] });
        store.Save();
    }

    static IEnumerable<ActivityHeader> ActivityRewards(Store store, Participant p)
    {
        SeedRewards(store, p);
        var href = $"/patients/{p.PaxId}/activities/";
        return p.Bonuses.Select(b => b.Date).Distinct().Select(d => new ActivityHeader(d, "BONUS POINTS EARNED", href + "bonus-awards?activity-date=" + Rewards.Day(d)))
            .Concat(p.Certificates.Where(c => c.PointsRedeemed > 0).Select(c => c.IssuedDate).Distinct().Select(d => new ActivityHeader(d, "POINTS REDEEMED", href + "point-redemptions?activity-date=" + Rewards.Day(d))))
            .Concat(p.Certificates.Where(c => c.PurchaseToken != null).Select(c => c.IssuedDate).Distinct().Select(d => new ActivityHeader(d, "PURCHASED CERTIFICATES", href + "certificate-purchases?activity-date=" + Rewards.Day(d))))
            .ToList();
    }

    /// <summary>Points earned, with their expiry: treatment line items, points promotions and bonuses (call under lock).</summary>
    static List<(DateTime Date, DateTime Expires, int Points)> Awards(Store store, Participant p)
        => SeedTreatments(store, p).SelectMany(t => t.Detail["treatmentLineItems"].AsArray().Select(i => i["award"])
                .Concat((t.Detail["promotionAwards"]?.AsArray() ?? new()).Where(a => (string)a["awardType"] != "CERTIFICATE").Select(a => a["award"]))
                .Select(a => (t.Date, DateTime.Parse((string)a["expirationDate"]), (int)(double)a["amount"])))
            .Concat(p.Bonuses.Select(b => (b.Date, b.Date.AddYears(1), b.Amount))).ToList();

    /// <summary>Unexpired points earned less the points redeemed, never below zero.</summary>
    static int Balance(Store store, Participant p)
        => Math.Max(0, Awards(store, p).Where(a => a.Expires >= DateTime.Today).Sum(a => a.Points) - p.Certificates.Sum(c => c.PointsRedeemed));
}

/// <summary>What the rewards endpoints share; Seed is data/rewards.json (reward and gift
/// certificate categories, and what seeded participants hold, by e-mail).</summary>
static class Rewards
{
    internal static JsonNode Seed;

    internal static string Day(DateTime d) => d.ToString("yyyy-MM-dd");

    internal static bool Active(Certificate c) => c.Status == "ACTIVE" && c.ExpirationDate >= DateTime.Today;

    internal static object Json(Certificate c) => new
    {
        id = c.Id, code = c.Code, categoryCode = c.CategoryCode,
        description = c.Description, issuedDate = Day(c.IssuedDate), activationDate = Day(c.IssuedDate), expirationDate = Day(c.ExpirationDate),
        amount = Money(c.Amount), status = c.Status == "ACTIVE" && !Active(c) ? "INACTIVE" : c.Status, multipleVariantsExist = false, name = c.Name,
        purchasePrice = (int)Math.Round(c.PurchaseToken != null ? c.PurchasePrice : c.PointsRedeemed), certificateCategoryType = c.Type
    };

    /// <summary>An amount with two decimals (25.00): the app reads certificate amounts as double.</summary>
    internal static decimal Money(double amount) => decimal.Parse(amount.ToString("0.00", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

    /// <summary>The share of the face amount paid (the category's purchaseAmount, a percentage; 0 is full price).</summary>
    internal static double Price(JsonNode category)
    {
        var percent = (double)category["purchaseAmount"];
        return percent > 0 && percent < 100 ? percent / 100 : 1;
    }

    internal static IEnumerable<JsonNode> OnSale() => Seed["purchase"].AsArray()
        .Where(c => DateTime.Parse((string)c["startDate"]) <= DateTime.Now && DateTime.Now <= DateTime.Parse((string)c["endDate"]));

    internal static JsonNode Category(int categoryId) => Seed["purchase"].AsArray().FirstOrDefault(c => (int)c["certificateCategoryId"] == categoryId);

    /// <summary>How many more certificates of the category the participant may buy: the category's
    /// limit less those already bought (voided ones included).</summary>
    internal static int Left(Participant p, int categoryId)
    {
        var category = Category(categoryId);
        return category == null ? 0 : Math.Max(0, (int)category["maxPerParticipant"] - p.Certificates.Count(c => c.CategoryId == categoryId && c.PurchaseToken != null));
    }

    internal static IResult Checkout(Store store, string token, string declined)
    {
        var purchase = store.Purchases.FirstOrDefault(x => x.Token == token);
        if (purchase == null) return Page("Checkout", "<p>This checkout has expired.</p>", 404);
        if (purchase.Status == "PAID") return Results.Redirect("/data/success.html?url=" + WebUtility.UrlEncode(token));
        if (purchase.Status != "PENDING") return Page("Checkout", "<p>This purchase was cancelled.</p>", 410);
        var rows = string.Concat(purchase.Items.Select(i => $"<li>{i.Quantity} x ${i.Amount:0.##}</li>"));
        var form = $"<form method=\"post\"><label>Card number <input name=\"card\"></label><button>Pay ${purchase.Total:0.00}</button></form>";
        return Page("Checkout", $"<ul>{rows}</ul>" + (declined == null ? "" : $"<p>{declined}</p>") + form, declined == null ? 200 : 402);
    }

    internal static IResult Page(string title, string body, int status = 200)
        => Results.Content($"<!DOCTYPE html><html><head><title>{title}</title></head><body><h1>{title}</h1>{body}</body></html>", "text/html", statusCode: status);
}
