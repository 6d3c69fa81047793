// Pushwoosh API stand-in (/pushwoosh): the devices and users registered, each user's inbox and the
// messages' read and deleted statuses and the events, as the app's PushwooshService posts them
// ({"request": {...}}, answered {status_code, status_message, response}; 210 is an argument error).
// POST /pushwoosh/campaign stands in for a campaign: {email or userId, title, text, link, days}
// puts a message in that participant's inbox.
using System.Text.Json.Nodes;

namespace TalroNor.Backend;

public class PushDevice
{
    public string Hwid { get; set; }
    public string PushToken { get; set; }
    public string UserId { get; set; }
}

public class PushMessage
{
    public string Code { get; set; }
    public string UserId { get; set; }
    public string Title { get; set; }
    public string Text { get; set; }
    public string Link { get; set; }
    public long SendDate { get; set; }
    public long Expires { get; set; }
    public long Order { get; set; }
    public string Hash { get; set; }
    /// <summary>1 unread, 2 read, 3 deleted.</summary>
    public int Status { get; set; } = 1;
}

public partial class Store
{
    public List<PushDevice> PushDevices { get; set; } = new();
    public List<PushMessage> PushMessages { get; set; } = new();
    public List<string> PushEvents { get; set; } = new();
}

public static partial class Server
{
    static void MapPushwoosh(WebApplication app, Store store)
    {
        app.MapPost("/pushwoosh/registerDevice", (JsonObject body) => RegisterPush(store, Request(body), false));
        app.MapPost("/pushwoosh/registerUser", (JsonObject body) => RegisterPush(store, Request(body), true));
        app.MapPost("/pushwoosh/getInboxMessages", (JsonObject body) =>
        {
            var r = Request(body);
            var user = Field(r, "userId") ?? Device(store, Field(r, "hwid"))?.UserId;
            if (user == null)
                return Push(210, "userId or a registered hwid is required");
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var count = int.TryParse(Field(r, "count"), out var c) && c > 0 ? c : int.MaxValue;
            lock (store)
                return Push(200, "OK", new
                {
                    messages = store.PushMessages.Where(m => m.UserId == user && m.Expires > now && m.Status != 3).OrderByDescending(m => m.Order).Take(count).Select(m => new
                    {
                        inbox_id = m.Code, rt = m.Expires.ToString(), send_date = m.SendDate.ToString(), order = m.Order.ToString("D12"),
                        title = m.Title, text = m.Text, action_type = m.Link == null ? 0 : 1,
                        action_params = m.Link == null ? "{}" : new JsonObject { ["rm"] = m.Link }.ToJsonString(),
                        image = "", status = m.Status, hash = m.Hash
                    }).ToList()
                });
        });
        app.MapPost("/pushwoosh/inboxStatus", (JsonObject body) =>
        {
            var r = Request(body);
            var user = Field(r, "userId") ?? Device(store, Field(r, "hwid"))?.UserId;
            int.TryParse(Field(r, "status"), out var status);
            if (status != 2 && status != 3)
                return Push(210, "status must be 2 (read) or 3 (deleted)");
            lock (store)
            {
                var message = store.PushMessages.FirstOrDefault(m => m.Code == Field(r, "inbox_code") && m.UserId == user);
                if (message == null || message.Hash != Field(r, "hash"))
                    return Push(210, "no such message");
                message.Status = Math.Max(message.Status, status);
            }
            store.Save();
            return Push(200, "OK");
        });
        app.MapPost("/pushwoosh/postEvent", (JsonObject body) =>
        {
            var r = Request(body);
            var who = Field(r, "userId") ?? Field(r, "hwid");
            if (string.IsNullOrEmpty(Field(r, "event")) || string.IsNullOrEmpty(who))
                return Push(210, "event and userId or hwid are required");
            lock (store) store.PushEvents.Add($"{who}: {Field(r, "event")} {r["attributes"]?.ToJsonString() ?? "{}"}");
            store.Save();
            return Push(200, "OK");
        });
        app.MapPost("/pushwoosh/campaign", (JsonObject body) =>
        {
            var p = long.TryParse(Field(body, "userId"), out var id) ? store.ById(id) : store.ByEmail(Field(body, "email"));
            if (p == null)
                return Results.Json(new { error = "no such participant" }, statusCode: 404);
            if (string.IsNullOrWhiteSpace(Field(body, "text")))
                return Results.Json(new { error = "text is required" }, statusCode: 400);
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var message = new PushMessage
            {
                Code = Guid.NewGuid().ToString("N")[..12], UserId = p.PaxId.ToString(), Title = Field(body, "title") ?? "", Text = Field(body, "text"),
                Link = Field(body, "link"), SendDate = now, Expires = now + 86400L * (int.TryParse(Field(body, "days"), out var d) ? d : 30),
                Hash = Guid.NewGuid().ToString("N")[..8]
            };
            lock (store)
            {
                message.Order = store.PushMessages.Select(m => m.Order).DefaultIfEmpty().Max() + 1;
                store.PushMessages.Add(message);
            }
            store.Save();
            return Results.Json(new { inbox_id = message.Code });
        });
    }

    static JsonObject Request(JsonObject body) => body?["request"] as JsonObject ?? new JsonObject();

    static string Field(JsonObject node, string name) => node?[name] is JsonNode value && value.ToString() is var s && s != "" ? s : null;

    static PushDevice Device(Store store, string hwid)
    {
        lock (store) return hwid == null ? null : store.PushDevices.FirstOrDefault(d => d.Hwid == hwid);
    }

    static IResult Push(int code, string message, object response = null)
        => Results.Json(new { status_code = code, status_message = message, response });

    /// <summary>registerDevice keeps the device and its push token; registerUser ties a user to it.</summary>
    static IResult RegisterPush(Store store, JsonObject r, bool user)
    {
        // Only hwid and either push_token or userId are checked here; the application code, and
        // for registerDevice the device_type, that Pushwoosh's device API requires are neither
        // checked nor stored, so a request missing them still gets status_code 200.
        var hwid = Field(r, "hwid");
        if (hwid == null || (user ? Field(r, "userId") : Field(r, "push_token")) == null)
            return Push(210, user ? "hwid and userId are required" : "hwid and push_token are required");
        lock (store)
        {
            var device = Device(store, hwid);
            if (device == null)
                store.PushDevices.Add(device = new PushDevice { Hwid = hwid });
            device.PushToken = Field(r, "push_token") ?? device.PushToken;
            device.UserId = Field(r, "userId") ?? device.UserId;
        }
        store.Save();
        return Push(200, "OK");
    }
}
