// Contentful Delivery API stand-in (/contentful): the content types of the space and their entries,
// read from the seed files data/contentful-<content type id>.json ({name, entries: [the entries'
// fields], assets: [assets as the Delivery API sends them]}). Any space and environment are served;
// a request needs an access token.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace TalroNor.Backend;

public static partial class Server
{
    static void MapContent(WebApplication app, Store store)
    {
        const string space = "/contentful/spaces/{space}/environments/{environment}";
        app.MapGet(space + "/content_types/{id}", (HttpRequest request, string id) =>
        {
            if (!HasAccessToken(request))
                return ContentfulError(401, "AccessTokenInvalid", "The access token you sent could not be found or is invalid.");
            var type = ContentType(store, id);
            return type == null ? ContentfulError(404, "NotFound", "The resource could not be found.")
                : Results.Json(new { sys = new { id, type = "ContentType" }, name = (string)type["name"] });
        });
        app.MapGet(space + "/entries", (HttpRequest request, string content_type) =>
        {
            if (!HasAccessToken(request))
                return ContentfulError(401, "AccessTokenInvalid", "The access token you sent could not be found or is invalid.");
            var type = ContentType(store, content_type);
            if (type == null)
                return ContentfulError(400, "InvalidQuery", $"The query you sent was invalid: unknown content type {content_type}.");
            var items = new JsonArray();
            foreach (var fields in type["entries"]?.AsArray() ?? new JsonArray())
                items.Add(new JsonObject
                {
                    ["sys"] = new JsonObject
                    {
                        ["id"] = $"{content_type}-{items.Count + 1}", ["type"] = "Entry",
                        ["contentType"] = new JsonObject { ["sys"] = new JsonObject { ["type"] = "Link", ["linkType"] = "ContentType", ["id"] = content_type } }
                    },
                    ["fields"] = fields.DeepClone()
                });
            return Results.Json(new JsonObject
            {
                ["sys"] = new JsonObject { ["type"] = "Array" }, ["total"] = items.Count, ["skip"] = 0, ["limit"] = 100, ["items"] = items,
                ["includes"] = new JsonObject { ["Asset"] = type["assets"]?.DeepClone() ?? new JsonArray() }
            });
        });
    }

    static bool HasAccessToken(HttpRequest request)
        => request.Headers.Authorization.FirstOrDefault() is string auth && auth.StartsWith("Bearer ") && auth.Length > 7;

    /// <summary>The seed of a content type, or null when the space has no such type.</summary>
    static JsonNode ContentType(Store store, string id)
        => id != null && Regex.IsMatch(id, "^[A-Za-z0-9_-]+$") && File.Exists(Path.Combine(store.DataDir, $"contentful-{id}.json"))
            ? store.Seed($"contentful-{id}.json") : null;

    static IResult ContentfulError(int status, string id, string message)
        => Results.Json(new { sys = new { type = "Error", id }, message }, statusCode: status);
}
